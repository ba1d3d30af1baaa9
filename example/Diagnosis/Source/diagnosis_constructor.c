/* Diagnosis: objects, descriptors and data classes (sample source of the example tree). */
#include "..\Interface\diagnosis.h"
#include "diagnosis_types.h"
//@CodeGen start@ <INCLUDE>
#include "..\..\Hart\Interface\Hart.h"
#include "..\..\Coordinator\Interface\Coordinator.h"
//@CodeGen end@ <INCLUDE>

//@CodeGen start@ <DESCRIPTORS>
extern const SLOW T_RANGE_E8 elettronicServicesAlarmDescriptor;
extern const SLOW T_RANGE_E8 coordinatorAlarmDescriptor;
extern const SLOW T_RANGE_E8 hartAlarmDescriptor;
extern const SLOW T_RANGE_E8 hartStatusDescriptor;
extern const SLOW T_RANGE_E8 coordinatorFailDescriptor;
//@CodeGen end@ <DESCRIPTORS>

static const SLOW TUSIGN8 diagnosisConditionCodes[] =
{
//@CodeGen start@ <ALARM CONDITIONS>
  DIAGNOSIS_CONDITION_CB_NV_FAILURE,
  DIAGNOSIS_CONDITION_CB_NV_WARNING,
  DIAGNOSIS_CONDITION_TASK_TIMEOUT,
  DIAGNOSIS_CONDITION_COMM_ERROR
//@CodeGen end@ <ALARM CONDITIONS>
};

//@CodeGen start@ <MASKING DESCRIPTOR>
static const SLOW TUSIGN8 outputAlarmMaskingCodes[] =
{
  DIAGNOSIS_CONDITION_CB_NV_WARNING,
  DIAGNOSIS_CONDITION_TASK_TIMEOUT,
  DIAGNOSIS_CONDITION_COMM_ERROR
};

static const SLOW T_RANGE_E8 alarmMaskingDescriptor =
{
  outputAlarmMaskingCodes,
  DIAGNOSIS_MASKING_NUM_ELEMENTS
};
//@CodeGen end@ <MASKING DESCRIPTOR>

const SLOW T_DIAGNOSIS_DYNAMIC diagnosisDynamicInitializer =
{
//@CodeGen start@ <DYNAMIC INIT>
    DIAGNOSIS_SIMULATION_DISABLED,    //simulationStatus
    {0, 0},    //elettronicservicesAlarm
    0,    //coordinatorAlarm
    {0, 0},    //hartAlarm
    {0, 0},    //elettronicservicesAlarmSimulation
    0,    //coordinatorAlarmSimulation
    {0, 0},    //hartAlarmSimulation
    0,     //diagnosisConditionIdx
    {0,0,0,0,0,0},     //diagnosisOutputConditionSimulation
    0,     //diagnosisCounter
//@CodeGen end@ <DYNAMIC INIT>
};

//@CodeGen start@ <CONSTANT INIT>
const SLOW T_DIAGNOSIS_CONSTANT diagnosisConstant=
{
    COORDINATOR_FAIL_LOW    //failsafeLevel
};
//@CodeGen end@ <CONSTANT INIT>

const SLOW T_DIAGNOSIS_STATIC_FREQUENT_CONSTANT_DEFAULT diagnosisStaticFrequentConstantDefaultInitializer =
{
//@CodeGen start@ <STATIC_FREQUENT_CONSTANT_DEFAULT INIT>
    {0,0,0,0,0,0},   //alarmMasking[6]
    HART_STATUS_ON,    //Alarm_Status
    DIAGNOSIS_CLASS_FAILURE, //configurableClassification_cb_nv_failure
    DIAGNOSIS_CLASS_MAINTENANCE, //configurableClassification_cb_nv_warning
    DIAGNOSIS_CLASS_OFF_SPEC, //configurableClassification_task_timeout
    DIAGNOSIS_CLASS_CHECK_FUNCTION, //configurableClassification_comm_error
//@CodeGen end@ <STATIC_FREQUENT_CONSTANT_DEFAULT INIT>
};

const SLOW T_DIAGNOSIS_STATIC_CYCLIC diagnosisStaticCyclicInitializer =
{
//@CodeGen start@ <STATIC_CYCLIC INIT>
    {0,0,0,0,0,0},    //alarmHistory[6]
//@CodeGen end@ <STATIC_CYCLIC INIT>
//@CodeGen start@ <DETAILS INIT>
    {0, 0, 0, 0, 0},    //elettronicservices_nv_errorDetails
    {0, 0, 0, 0, 0},    //coordinator_task_timeoutDetails
    {0, 0, 0, 0, 0},     //diagnosisCondition_cb_nv_failureDetails
//@CodeGen end@ <DETAILS INIT>
//@CodeGen start@ <INPUT_ALARM_HISTORY INIT>
    {0,0,0,0,0}
//@CodeGen end@ <INPUT_ALARM_HISTORY INIT>
};

//@CodeGen start@ <DATACLASS LIST>
const SLOW T_DATACLASS diagnosisDataClassList[]=
{
    CONSTRUCTOR_DC_CONSTANT(diagnosisConstant),
    CONSTRUCTOR_DC_DYNAMIC(diagnosisDynamic,diagnosisDynamicInitializer),
    CONSTRUCTOR_DC_STATIC_CONSTDEF(diagnosisStaticFrequentConstantDefault,diagnosisStaticFrequentConstantDefaultInitializer),
    CONSTRUCTOR_DC_STATIC_NODEF(diagnosisStaticCyclic, diagnosisStaticCyclicInitializer)
};
//@CodeGen end@ <DATACLASS LIST>

const SLOW T_DIAGNOSIS_OBJECTS diagnosisObjectList[] =
{
//@CodeGen start@ <OBJECTS>
    //alarmHistory
    CONSTRUCT_ALARM(
    diagnosisStaticCyclic.alarmHistory,
    6 * sizeof(T_DIAGNOSIS_ALARM),
    NON_VOLATILE,
    &alarmHistoryDescriptor),

    //alarmMasking
    CONSTRUCT_ALARM(
    diagnosisStaticFrequentConstantDefault.alarmMasking,
    6 * sizeof(T_DIAGNOSIS_ALARM),
    NON_VOLATILE,
    &alarmMaskingDescriptor),

    //simulationStatus
     CONSTRUCT_TABENUM8(
    &diagnosisDynamic.simulationStatus,
    RAM,
    &simulationStatusDescriptor),

    //elettronicservicesAlarm Object
    CONSTRUCT_ALARM(
    diagnosisDynamic.elettronicservicesAlarm,
    2 * sizeof(T_DIAGNOSIS_ALARM),
    RAM,
    &elettronicServicesAlarmDescriptor),

    //coordinatorAlarm Object
    CONSTRUCT_ALARM(
    diagnosisDynamic.coordinatorAlarm,
    sizeof(T_DIAGNOSIS_ALARM),
    RAM,
    &coordinatorAlarmDescriptor),

    //hartAlarm Object
    CONSTRUCT_ALARM(
    diagnosisDynamic.hartAlarm,
    2 * sizeof(T_DIAGNOSIS_ALARM),
    RAM,
    &hartAlarmDescriptor),

    //elettronicservicesAlarmSimulation Object
    CONSTRUCT_ALARM(
    diagnosisDynamic.elettronicservicesAlarmSimulation,
    2 * sizeof(T_DIAGNOSIS_ALARM),
    RAM,
    &elettronicServicesAlarmDescriptor),

    //coordinatorAlarmSimulation Object
    CONSTRUCT_ALARM(
    diagnosisDynamic.coordinatorAlarmSimulation,
    sizeof(T_DIAGNOSIS_ALARM),
    RAM,
    &coordinatorAlarmDescriptor),

    //hartAlarmSimulation Object
    CONSTRUCT_ALARM(
    diagnosisDynamic.hartAlarmSimulation,
    2 * sizeof(T_DIAGNOSIS_ALARM),
    RAM,
    &hartAlarmDescriptor),

    //diagnosisConditionIdx
    CONSTRUCT_TABENUM8(
    &diagnosisDynamic.diagnosisConditionIdx,
    RAM,
    &alarmHistoryDescriptor),

    //diagnosisOutputConditionSimulation
    CONSTRUCT_ARRAY_SIMPLE_U8(
    &diagnosisDynamic.diagnosisOutputConditionSimulation,
    6,
    RAM),

    //diagnosisCounter
    CONSTRUCT_SIMPLE_U16(
    &diagnosisDynamic.diagnosisCounter,
    RAM),
//@CodeGen end@ <OBJECTS>
//@CodeGen start@ <BEHAVIOUR>
    //Alarm_Status Behavior Object
    CONSTRUCT_TABENUM8(
    &diagnosisStaticFrequentConstantDefault.Alarm_Status,
    NON_VOLATILE,
    &hartStatusDescriptor),

    //failsafeLevel Behavior Object
    CONSTRUCT_CONST_U8(
    &diagnosisConstant.failsafeLevel),
//@CodeGen end@ <BEHAVIOUR>
//@CodeGen start@ <DETAILS>
    //elettronicservices_nv_errorDetails Details Object
    CONSTRUCT_ALARM_COUNTER(&diagnosisStaticCyclic.elettronicservices_nv_errorDetails),

    //coordinator_task_timeoutDetails Details Object
    CONSTRUCT_ALARM_COUNTER(&diagnosisStaticCyclic.coordinator_task_timeoutDetails),

    //diagnosisCondition_cb_nv_failureDetails Details Object
    CONSTRUCT_ALARM_COUNTER(&diagnosisStaticCyclic.diagnosisCondition_cb_nv_failureDetails),
//@CodeGen end@ <DETAILS>
//@CodeGen start@ <INPUT_ALARM_HISTORY>
    //configurableClassification_cb_nv_failure
    CONSTRUCT_SIMPLE_U8(
    &diagnosisStaticFrequentConstantDefault.configurableClassification_cb_nv_failure,
    NON_VOLATILE),

    //configurableClassification_cb_nv_warning
    CONSTRUCT_SIMPLE_U8(
    &diagnosisStaticFrequentConstantDefault.configurableClassification_cb_nv_warning,
    NON_VOLATILE),

    //configurableClassification_task_timeout
    CONSTRUCT_SIMPLE_U8(
    &diagnosisStaticFrequentConstantDefault.configurableClassification_task_timeout,
    NON_VOLATILE),

    //configurableClassification_comm_error
    CONSTRUCT_SIMPLE_U8(
    &diagnosisStaticFrequentConstantDefault.configurableClassification_comm_error,
    NON_VOLATILE),


    CONSTRUCT_ARRAY_SIMPLE(
    diagnosisStaticCyclic.inputAlarmHistory,
    ST_U8,
    5,
    NON_VOLATILE)
//@CodeGen end@ <INPUT_ALARM_HISTORY>
};
