/* Diagnosis: object indexes (sample source of the example tree). */
typedef enum _E_DIAGNOSIS_IDX
{
//@CodeGen start@ <IDX>
    //alarmHistory
    //datatype          : T_DIAGNOSIS_ALARM[32]
    //typequalifier     : ARRAY
    //storage qualifier : NON_VOLATILE
    //direction         : INOUT
    DIAGNOSIS_IDX_alarmHistory,

    //alarmMasking
    //datatype          : T_DIAGNOSIS_ALARM[32]
    //typequalifier     : ARRAY
    //storage qualifier : NON_VOLATILE
    //direction         : INOUT
    DIAGNOSIS_IDX_alarmMasking,

    //simulationStatus
    //datatype          : TABENUM8
    //typequalifier     : SIMPLE
    //storage qualifier : RAM
    //direction         : INOUT
    DIAGNOSIS_IDX_simulationStatus,

    //elettronicservicesAlarm
    //datatype          : T_DIAGNOSIS_ALARM[2]
    //typequalifier     : SIMPLE
    //storage qualifier : RAM
    //direction         : INOUT
    DIAGNOSIS_IDX_elettronicservicesAlarm,

    //coordinatorAlarm
    //datatype          : T_DIAGNOSIS_ALARM
    //typequalifier     : SIMPLE
    //storage qualifier : RAM
    //direction         : INOUT
    DIAGNOSIS_IDX_coordinatorAlarm,

    //hartAlarm
    //datatype          : T_DIAGNOSIS_ALARM[2]
    //typequalifier     : SIMPLE
    //storage qualifier : RAM
    //direction         : INOUT
    DIAGNOSIS_IDX_hartAlarm,

    //elettronicservicesAlarmSimulation
    //datatype          : T_DIAGNOSIS_ALARM[2]
    //typequalifier     : SIMPLE
    //storage qualifier : RAM
    //direction         : INOUT
    DIAGNOSIS_IDX_elettronicservicesAlarmSimulation,

    //coordinatorAlarmSimulation
    //datatype          : T_DIAGNOSIS_ALARM
    //typequalifier     : SIMPLE
    //storage qualifier : RAM
    //direction         : INOUT
    DIAGNOSIS_IDX_coordinatorAlarmSimulation,

    //hartAlarmSimulation
    //datatype          : T_DIAGNOSIS_ALARM[2]
    //typequalifier     : SIMPLE
    //storage qualifier : RAM
    //direction         : INOUT
    DIAGNOSIS_IDX_hartAlarmSimulation,

    //diagnosisConditionIdx
    //datatype          : TABENUM8
    //typequalifier     : SIMPLE
    //storage qualifier : RAM
    //direction         : INOUT
    DIAGNOSIS_IDX_diagnosisConditionIdx,

    //diagnosisOutputConditionSimulation
    //datatype          : T_SIMPLE_U8[6]
    //typequalifier     : SIMPLE
    //storage qualifier : RAM
    //direction         : INOUT
    DIAGNOSIS_IDX_diagnosisOutputConditionSimulation,

    //diagnosisCounter
    //datatype          : T_SIMPLE_U8
    //typequalifier     : SIMPLE
    //storage qualifier : RAM
    //direction         : INOUT
    DIAGNOSIS_IDX_diagnosisCounter,

    //hartStatusDescriptor_Alarm_Status
    //datatype          : TABENUM8
    //typequalifier     : SIMPLE
    //storage qualifier : NON_VOLATILE
    //direction         : INOUT
    DIAGNOSIS_IDX_Alarm_Status,

    //coordinatorFailDescriptor_failsafeLevel
    //datatype          : CONST_U8
    //typequalifier     : SIMPLE
    //storage qualifier : ROM
    //direction         : INOUT
    DIAGNOSIS_IDX_failsafeLevel,

    //datatype          : T_DIAGNOSIS_ALARM_COUNTER
    //typequalifier     : STRUCT
    //storage qualifier : NON_VOLATILE
    //direction         : INOUT
    DIAGNOSIS_IDX_elettronicservices_nv_errorDetails,

    //datatype          : T_DIAGNOSIS_ALARM_COUNTER
    //typequalifier     : STRUCT
    //storage qualifier : NON_VOLATILE
    //direction         : INOUT
    DIAGNOSIS_IDX_coordinator_task_timeoutDetails,

    //diagnosisCondition_cb_nv_failureDetails
    //datatype          : T_DIAGNOSIS_ALARM_COUNTER
    //typequalifier     : STRUCT
    //storage qualifier : NON_VOLATILE
    //direction         : INOUT
    DIAGNOSIS_IDX_diagnosisCondition_cb_nv_failureDetails,


    //configurableClassification_cb_nv_failure
    //datatype          : T_SIMPLE_U8
    //typequalifier     : SIMPLE
    //storage qualifier : NON_VOLATILE
    //direction         : INOUT
    DIAGNOSIS_IDX_configurableClassification_cb_nv_failure,

    //configurableClassification_cb_nv_warning
    //datatype          : T_SIMPLE_U8
    //typequalifier     : SIMPLE
    //storage qualifier : NON_VOLATILE
    //direction         : INOUT
    DIAGNOSIS_IDX_configurableClassification_cb_nv_warning,

    //configurableClassification_task_timeout
    //datatype          : T_SIMPLE_U8
    //typequalifier     : SIMPLE
    //storage qualifier : NON_VOLATILE
    //direction         : INOUT
    DIAGNOSIS_IDX_configurableClassification_task_timeout,

    //configurableClassification_comm_error
    //datatype          : T_SIMPLE_U8
    //typequalifier     : SIMPLE
    //storage qualifier : NON_VOLATILE
    //direction         : INOUT
    DIAGNOSIS_IDX_configurableClassification_comm_error,

    DIAGNOSIS_IDX_NUM_ELEMENTS
//@CodeGen end@ <IDX>
} E_DIAGNOSIS_IDX;
