/* Diagnosis: attributes of the data classes (sample source of the example tree). */
//@CodeGen start@ <ATTRIBUTE DATACLASS>
extern const SLOW T_DIAGNOSIS_CONSTANT diagnosisConstant;
extern FAST T_DIAGNOSIS_DYNAMIC diagnosisDynamic;
extern const SLOW T_DIAGNOSIS_DYNAMIC diagnosisDynamicInitializer;
//@CodeGen end@ <ATTRIBUTE DATACLASS>
