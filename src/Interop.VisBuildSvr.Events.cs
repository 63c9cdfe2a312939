namespace VisBuildSvr {
    using System.Runtime.InteropServices;

    /// <summary>
    /// The builder's event interface. Its Guid is the interface ID that
    /// BuilderEvents_EventProvider.Init asks the server's connection point for.
    /// </summary>
    [
        ComImport,
        Guid("FFE63A13-C2E9-4261-9A9E-2C850E78C7F5")
    ]
    public interface BuilderEvents {
        void BuildStarting();
        void BuildDone(VisBuildSvr.BuildCompletionStatusEnum status);
        void StepStarting(VisBuildSvr.IStep step, ref bool flag);
        void StepStarted(VisBuildSvr.IStep step);
        void StepDone(VisBuildSvr.IStep step);
        void BuildMessage(string message, VisBuildSvr.LogLevelEnum level);
    }

    public delegate void BuilderEvents_BuildStartingEventHandler();
    public delegate void BuilderEvents_BuildDoneEventHandler(VisBuildSvr.BuildCompletionStatusEnum status);
    public delegate void BuilderEvents_StepStartingEventHandler(VisBuildSvr.IStep step, ref bool flag);
    public delegate void BuilderEvents_StepStartedEventHandler(VisBuildSvr.IStep step);
    public delegate void BuilderEvents_StepDoneEventHandler(VisBuildSvr.IStep step);
    public delegate void BuilderEvents_BuildMessageEventHandler(string message, VisBuildSvr.LogLevelEnum level);

    /// <summary>
    /// The runtime reads the attribute when code subscribes to an event of a server object and
    /// creates the provider with that object.
    /// </summary>
    [
        ComEventInterface(typeof(VisBuildSvr.BuilderEvents), typeof(VisBuildSvr.BuilderEvents_EventProvider))
    ]
    public interface BuilderEvents_Event {
        event BuilderEvents_BuildStartingEventHandler BuildStarting;
        event BuilderEvents_BuildDoneEventHandler BuildDone;
        event BuilderEvents_StepStartingEventHandler StepStarting;
        event BuilderEvents_StepStartedEventHandler StepStarted;
        event BuilderEvents_StepDoneEventHandler StepDone;
        event BuilderEvents_BuildMessageEventHandler BuildMessage;
    }

    /// <summary>
    /// The application's event interface. Its Guid is the interface ID that
    /// ApplicationEvents_EventProvider.Init asks the server's connection point for.
    /// </summary>
    [
        ComImport,
        Guid("DD508E54-3333-443C-89B5-0FFE29BCC29E")
    ]
    public interface ApplicationEvents {
        void ProjectModified();
        void PromptMacroValue(string name, ref bool flag, ref string value);
        void MacroModified(VisBuildSvr.IMacro macro, VisBuildSvr.ModificationTypeEnum modificationType);
        void ProjectSaved();
        void GlobalSubroutineStepsLoaded();
        void PromptPassword(ref string password);
    }

    public delegate void ApplicationEvents_ProjectModifiedEventHandler();
    public delegate void ApplicationEvents_PromptMacroValueEventHandler(string name, ref bool flag, ref string value);
    public delegate void ApplicationEvents_MacroModifiedEventHandler(VisBuildSvr.IMacro macro, VisBuildSvr.ModificationTypeEnum modificationType);
    public delegate void ApplicationEvents_ProjectSavedEventHandler();
    public delegate void ApplicationEvents_GlobalSubroutineStepsLoadedEventHandler();
    public delegate void ApplicationEvents_PromptPasswordEventHandler(ref string password);

    [
        ComEventInterface(typeof(VisBuildSvr.ApplicationEvents), typeof(VisBuildSvr.ApplicationEvents_EventProvider))
    ]
    public interface ApplicationEvents_Event {
        event ApplicationEvents_ProjectModifiedEventHandler ProjectModified;
        event ApplicationEvents_PromptMacroValueEventHandler PromptMacroValue;
        event ApplicationEvents_MacroModifiedEventHandler MacroModified;
        event ApplicationEvents_ProjectSavedEventHandler ProjectSaved;
        event ApplicationEvents_GlobalSubroutineStepsLoadedEventHandler GlobalSubroutineStepsLoaded;
        event ApplicationEvents_PromptPasswordEventHandler PromptPassword;
    }

    /// <summary>
    /// The server's step and macro objects, passed to handlers as they are.
    /// </summary>
    public interface IStep {
    }

    public interface IMacro {
    }

    /// <summary>
    /// The server's integers pass through these unchanged.
    /// </summary>
    public enum BuildCompletionStatusEnum {
    }

    public enum LogLevelEnum {
    }

    public enum ModificationTypeEnum {
    }

    /// <summary>
    /// Initialize before the build run, Dispose after it; TextLoggerClass and XMLLoggerClass
    /// declare their members in this order.
    /// </summary>
    public interface ILogger {
        void Initialize(VisBuildSvr.Builder Builder, VisBuildSvr.Application appobj);
        void Dispose();
    }

    public interface TextLogger : ILogger {
    }

    public interface XMLLogger : ILogger {
    }

    /// <summary>
    /// The server objects handed to ILogger.Initialize. Their events are reached through the
    /// event interfaces.
    /// </summary>
    public interface Builder : BuilderEvents_Event {
    }

    public interface Application : ApplicationEvents_Event {
    }

    /// <summary>
    /// C# does not let the public add_X and remove_X methods implement the interface's events, so
    /// each event's accessors call them here.
    /// </summary>
    internal sealed partial class BuilderEvents_EventProvider {
        event BuilderEvents_BuildStartingEventHandler BuilderEvents_Event.BuildStarting {
            add { add_BuildStarting(value); }
            remove { remove_BuildStarting(value); }
        }

        event BuilderEvents_BuildDoneEventHandler BuilderEvents_Event.BuildDone {
            add { add_BuildDone(value); }
            remove { remove_BuildDone(value); }
        }

        event BuilderEvents_StepStartingEventHandler BuilderEvents_Event.StepStarting {
            add { add_StepStarting(value); }
            remove { remove_StepStarting(value); }
        }

        event BuilderEvents_StepStartedEventHandler BuilderEvents_Event.StepStarted {
            add { add_StepStarted(value); }
            remove { remove_StepStarted(value); }
        }

        event BuilderEvents_StepDoneEventHandler BuilderEvents_Event.StepDone {
            add { add_StepDone(value); }
            remove { remove_StepDone(value); }
        }

        event BuilderEvents_BuildMessageEventHandler BuilderEvents_Event.BuildMessage {
            add { add_BuildMessage(value); }
            remove { remove_BuildMessage(value); }
        }

        /// <summary>
        /// Called by Dispose. Unadvises every helper's cookie and releases the connection point
        /// as the last removal does, so a later add starts afresh.
        /// </summary>
        public void Finalize() {
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                if ((m_ConnectionPoint != null)) {
                    foreach (VisBuildSvr.BuilderEvents_SinkHelper sinkHelper in m_aEventSinkHelpers) {
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
    }

    /// <summary>
    /// The same for the application's events.
    /// </summary>
    internal sealed partial class ApplicationEvents_EventProvider {
        event ApplicationEvents_ProjectModifiedEventHandler ApplicationEvents_Event.ProjectModified {
            add { add_ProjectModified(value); }
            remove { remove_ProjectModified(value); }
        }

        event ApplicationEvents_PromptMacroValueEventHandler ApplicationEvents_Event.PromptMacroValue {
            add { add_PromptMacroValue(value); }
            remove { remove_PromptMacroValue(value); }
        }

        event ApplicationEvents_MacroModifiedEventHandler ApplicationEvents_Event.MacroModified {
            add { add_MacroModified(value); }
            remove { remove_MacroModified(value); }
        }

        event ApplicationEvents_ProjectSavedEventHandler ApplicationEvents_Event.ProjectSaved {
            add { add_ProjectSaved(value); }
            remove { remove_ProjectSaved(value); }
        }

        event ApplicationEvents_GlobalSubroutineStepsLoadedEventHandler ApplicationEvents_Event.GlobalSubroutineStepsLoaded {
            add { add_GlobalSubroutineStepsLoaded(value); }
            remove { remove_GlobalSubroutineStepsLoaded(value); }
        }

        event ApplicationEvents_PromptPasswordEventHandler ApplicationEvents_Event.PromptPassword {
            add { add_PromptPassword(value); }
            remove { remove_PromptPassword(value); }
        }

        /// <summary>
        /// Same as the builder provider's Finalize.
        /// </summary>
        public void Finalize() {
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                if ((m_ConnectionPoint != null)) {
                    foreach (VisBuildSvr.ApplicationEvents_SinkHelper sinkHelper in m_aEventSinkHelpers) {
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
    }
}
