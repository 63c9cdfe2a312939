/*
 * Declares COM interop types: GUID-tagged enums that number script scopes, step outcomes, step
 * kinds and undefined-macro handling, plus two importable logger classes. The logger classes carry
 * no managed logic, so each call goes to the registered COM object. Initialize takes the builder
 * and application objects.
 */
namespace VisBuildSvr
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("2BCF51A9-E8F4-40B4-B349-CBBF43027C63")]
    public enum ScriptTypeEnum
    {
        /// <summary>
        /// The value -1 sits outside the real scopes 0 through 3, and vbldScriptCount (4) equals
        /// how many real scopes there are.
        /// </summary>
        vbldScriptAll = -1,
        vbldScriptTemporary = 0,
        vbldScriptProject = 1,
        vbldScriptGlobal = 2,
        vbldScriptSystem = 3,
        vbldScriptCount = 4
    }

    [Guid("3EE58EC6-00DE-4BC5-81E2-8D26D5A57543")]
    public enum StepStatusEnum
    {
        /// <summary>
        /// The value -1 marks no status; vbldStepStatCount (8) equals the real statuses 0 through
        /// 7.
        /// </summary>
        vbldStepStatNone = -1,
        vbldStepStatSucceeded = 0,
        vbldStepStatFailed = 1,
        vbldStepStatAborted = 2,
        vbldStepStatSkipped = 3,
        vbldStepStatInProgress = 4,
        vbldStepStatMacroError = 5,
        vbldStepStatPartial = 6,
        vbldStepStatTerminated = 7,
        vbldStepStatCount = 8
    }

    [Guid("F97E0C56-7007-42C8-87CE-1B65957359D3")]
    public enum StepTypeEnum
    {
        /// <summary>
        /// vbldStepCount (4) equals the step kinds 0 through 3.
        /// </summary>
        vbldStepMain = 0,
        vbldStepSubroutine = 1,
        vbldStepFailure = 2,
        vbldStepGlobalSubroutine = 3,
        vbldStepCount = 4
    }

    /// <summary>
    /// Creating an instance activates the COM class with this GUID, and callers reach its members
    /// through the listed interfaces.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("E400E32D-2384-4FFB-BD1A-8FE9467E6D16")]
    public class TextLoggerClass : ILogger, TextLogger
    {
        /// <summary>
        /// This extern method has no managed body, so the runtime forwards the call to the COM
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Builder Builder, [In, MarshalAs(UnmanagedType.Interface)] Application appobj);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Dispose();
    }

    [Guid("2C04AA31-B3F3-407F-9335-6520628B0A83")]
    public enum UndefMacroTreatmentEnum
    {
        vbldUndefPrompt = 0,
        vbldUndefEmpty = 1,
        vbldUndefError = 2,
        vbldUndefLeave = 3
    }

    /// <summary>
    /// This class has the same shape as TextLoggerClass but is bound to a different COM class GUID.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("12AF324F-5B99-4C1F-A8A4-1F0E448A3FC6")]
    [ClassInterface(ClassInterfaceType.None)]
    public class XMLLoggerClass : ILogger, XMLLogger
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Builder Builder, [In, MarshalAs(UnmanagedType.Interface)] Application appobj);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Dispose();
    }
}
