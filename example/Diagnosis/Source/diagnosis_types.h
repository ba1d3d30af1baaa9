/* Diagnosis: data class types (sample source of the example tree). */
typedef struct _T_DIAGNOSIS_STATIC_FREQUENT_CONSTANT_DEFAULT
{
//@CodeGen start@ <STATIC_FREQUENT_CONSTANT_DEFAULT TYPES>
    T_DIAGNOSIS_ALARM alarmMasking[6];
    TUSIGN8 Alarm_Status;
    TUSIGN8 configurableClassification_cb_nv_failure;
    TUSIGN8 configurableClassification_cb_nv_warning;
    TUSIGN8 configurableClassification_task_timeout;
    TUSIGN8 configurableClassification_comm_error;
//@CodeGen end@ <STATIC_FREQUENT_CONSTANT_DEFAULT TYPES>
} T_DIAGNOSIS_STATIC_FREQUENT_CONSTANT_DEFAULT;

//@CodeGen start@ <CONSTANT TYPES>
typedef struct _T_DIAGNOSIS_CONSTANT
{
    TUSIGN8 failsafeLevel;
} T_DIAGNOSIS_CONSTANT;
//@CodeGen end@ <CONSTANT TYPES>

typedef struct _T_DIAGNOSIS_DYNAMIC
{
//@CodeGen start@ <DYNAMIC TYPES>
    T_DIAGNOSIS_ALARM elettronicservicesAlarm[2];
    T_DIAGNOSIS_ALARM coordinatorAlarm[1];
    T_DIAGNOSIS_ALARM hartAlarm[2];
    T_DIAGNOSIS_ALARM elettronicservicesAlarmSimulation[2];
    T_DIAGNOSIS_ALARM coordinatorAlarmSimulation[1];
    T_DIAGNOSIS_ALARM hartAlarmSimulation[2];
    TUSIGN8 diagnosisConditionIdx;
    TUSIGN8 diagnosisOutputConditionSimulation[6];
    TUSIGN16 diagnosisCounter;
//@CodeGen end@ <DYNAMIC TYPES>
} T_DIAGNOSIS_DYNAMIC;

typedef struct _T_DIAGNOSIS_STATIC_CYCLIC
{
//@CodeGen start@ <STATIC_CYCLIC INIT>
    T_DIAGNOSIS_ALARM alarmHistory[6];
//@CodeGen end@ <STATIC_CYCLIC INIT>
//@CodeGen start@ <DETAILS TYPES>
    T_DIAGNOSIS_ALARM_COUNTER elettronicservices_nv_errorDetails;
    T_DIAGNOSIS_ALARM_COUNTER coordinator_task_timeoutDetails;
    T_DIAGNOSIS_ALARM_COUNTER diagnosisCondition_cb_nv_failureDetails;
//@CodeGen end@ <DETAILS TYPES>
//@CodeGen start@ <INPUT_ALARM_HISTORY TYPES>
    TUSIGN8 inputAlarmHistory[5];
//@CodeGen end@ <INPUT_ALARM_HISTORY TYPES>
} T_DIAGNOSIS_STATIC_CYCLIC;
