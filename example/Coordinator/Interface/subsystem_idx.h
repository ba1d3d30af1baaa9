/* Coordinator: subsystem members (sample source of the example tree). */
enum _MEMBER_IDX
{
    COORDINATOR_ME,
    ELETTRONIC_SERVICES_ME,
#ifdef HART_COMMUNICATION
    HART_ME,
#endif
    MEMBER_IDX_NUM_ELEMENTS
};
