/* Diagnosis: table declarations (sample source of the example tree). */
//@CodeGen start@ <INPUT_TABLE>
#define INPUT_TABLE_SIZE 5
extern const T_DIAGNOSIS_INPUT_TABLE inputTable[INPUT_TABLE_SIZE];
//@CodeGen end@ <INPUT_TABLE>

//@CodeGen start@ <FAST_OUTPUT_TABLE>
#ifdef DIAGNOSIS_USE_CONFIGURABLE_BEHAVIOUR
#define FASTOUTPUT_TABLE_SIZE 2
extern const T_DIAGNOSIS_FASTOUTPUT_TABLE FASTOutputTable[FASTOUTPUT_TABLE_SIZE];
extern const T_DIAGNOSIS_TABLE_ADDRESSING FASTOutputTableAddressing[MEMBER_IDX_NUM_ELEMENTS];
#endif
//@CodeGen end@ <FAST_OUTPUT_TABLE>

//@CodeGen start@ <SIMULATION OBJECTS>
#define LAST_SIMULATION_OBJECT DIAGNOSIS_IDX_hartAlarmSimulation
#define FIRST_SIMULATION_OBJECT DIAGNOSIS_IDX_elettronicservicesAlarmSimulation
//@CodeGen end@ <SIMULATION OBJECTS>
