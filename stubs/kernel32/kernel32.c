/*
 * Stand-in for SetThreadExecutionState in Windows' kernel32.dll (the power manager that these
 * machines lack). Mono sends WinSysHelper's DllImport here through the dllmap in
 * Qualero.LineGene.Commons.dll.config. It keeps the execution state and returns the previous one.
 */
static unsigned int execution_state;

unsigned int SetThreadExecutionState(unsigned int flags)
{
    unsigned int previous = execution_state;
    execution_state = flags;
    return previous;
}
