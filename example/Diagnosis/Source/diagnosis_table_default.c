/* Diagnosis: input, fast-output and simulation tables (sample source of the example tree). */
#include "diagnosis_table_default.h"
//@CodeGen start@ <INCLUDE>
#include "..\..\ElettronicServices\Interface\ElettronicServices.h"
#include "..\..\ElettronicServices\Interface\ElettronicServices_idx.h"
#include "..\..\Coordinator\Interface\Coordinator.h"
#include "..\..\Coordinator\Interface\Coordinator_idx.h"
#include "..\..\Hart\Interface\Hart.h"
#include "..\..\Hart\Interface\Hart_idx.h"
//@CodeGen end@ <INCLUDE>

//@CodeGen start@ <INPUT_TABLE>
const T_DIAGNOSIS_INPUT_TABLE inputTable[INPUT_TABLE_SIZE] = {
    {ELETTRONIC_SERVICES_ME,
    diagnosisDynamic.elettronicservicesAlarm,
    ELETTRONICSERVICES_NV_ERROR,
    1,
    &diagnosisStaticFrequentConstantDefault.configurableClassification_cb_nv_failure,
    DIAGNOSIS_GROUP_ELECTRONICS,
    DIAGNOSIS_CONDITION_CB_NV_FAILURE,
    &diagnosisStaticCyclic.elettronicservices_nv_errorDetails,
    &diagnosisStaticCyclic.diagnosisCondition_cb_nv_failureDetails},

    {ELETTRONIC_SERVICES_ME,
    diagnosisDynamic.elettronicservicesAlarm,
    ELETTRONICSERVICES_NV_WARNING,
    2,
    &diagnosisStaticFrequentConstantDefault.configurableClassification_cb_nv_warning,
    DIAGNOSIS_GROUP_ELECTRONICS,
    DIAGNOSIS_CONDITION_CB_NV_WARNING,
    NULL,
    NULL},

    {COORDINATOR_ME,
    diagnosisDynamic.coordinatorAlarm,
    COORDINATOR_TASK_TIMEOUT,
    3,
    &diagnosisStaticFrequentConstantDefault.configurableClassification_task_timeout,
    DIAGNOSIS_GROUP_ELECTRONICS,
    DIAGNOSIS_CONDITION_TASK_TIMEOUT,
    &diagnosisStaticCyclic.coordinator_task_timeoutDetails,
    NULL},

    {HART_ME,
    diagnosisDynamic.hartAlarm,
    HART_COMM_ERROR,
    4,
    &diagnosisStaticFrequentConstantDefault.configurableClassification_comm_error,
    DIAGNOSIS_GROUP_COMMUNICATION,
    DIAGNOSIS_CONDITION_COMM_ERROR,
    NULL,
    NULL},

    {COORDINATOR_ME,
    diagnosisDynamic.coordinatorAlarm,
    COORDINATOR_NV_ERROR,
    5,
    &diagnosisStaticFrequentConstantDefault.configurableClassification_cb_nv_failure,
    DIAGNOSIS_GROUP_ELECTRONICS,
    DIAGNOSIS_CONDITION_CB_NV_FAILURE,
    NULL,
    &diagnosisStaticCyclic.diagnosisCondition_cb_nv_failureDetails}
};
//@CodeGen end@ <INPUT_TABLE>

//@CodeGen start@ <FAST_OUTPUT_TABLE>
#ifdef DIAGNOSIS_USE_CONFIGURABLE_BEHAVIOUR
const T_DIAGNOSIS_FASTOUTPUT_TABLE FASTOutputTable[FASTOUTPUT_TABLE_SIZE] = {
    {HART_IDX,
    &inputTable[3],
    &diagnosisStaticFrequentConstantDefault.Alarm_Status},

    {COORDINATOR_IDX,
    &inputTable[2],
    NULL}
};

const T_DIAGNOSIS_TABLE_ADDRESSING FASTOutputTableAddressing[MEMBER_IDX_NUM_ELEMENTS] = {
{0,1},
{0,0},
{1,2}
};
#endif
//@CodeGen end@ <FAST_OUTPUT_TABLE>

//@CodeGen start@ <SIMULATION_TABLE>
const T_DIAGNOSIS_SIMULATION_OBJ_ADDRESSING simulationObjTable[SIMULATION_OBJ_TABLE_SIZE] = {
    {ELETTRONICSERVICES_IDX_alarmSimulation,ELETTRONIC_SERVICES_ME},

    {COORDINATOR_IDX_alarmSimulation,COORDINATOR_ME},

    {HART_IDX_alarmSimulation,HART_ME}
};
//@CodeGen end@ <SIMULATION_TABLE>
