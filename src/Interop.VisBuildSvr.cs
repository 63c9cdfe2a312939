/*
 * Bridges COM connection-point events from a build server object to .NET delegates for two
 * outgoing interfaces: build events and application events. Each EventProvider wraps the server's
 * IConnectionPointContainer. On the first handler added, the provider looks up the connection
 * point. Every add then creates a new SinkHelper, registers it with Advise, stores the handler in
 * that helper and keeps the helper in a list. When the server calls a sink method, the helper
 * forwards the call to its one delegate. Remove finds the first helper holding an equal delegate,
 * unregisters it by its cookie, and releases the connection point when the list would become
 * empty.
 */
namespace VisBuildSvr {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None stops COM interop from generating a class interface, so the server
    /// reaches the sink only through the BuilderEvents interface it implements. FHidden marks the
    /// type as hidden in the type library. BuilderEvents_EventProvider creates one instance per add
    /// call and sets just the delegate that call supplied, so the sink's other five methods do
    /// nothing.
    /// </summary>
    [
        TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden),
        ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)
    ]
    public sealed class BuilderEvents_SinkHelper : BuilderEvents {
        /// <summary>
        /// Public so the provider can assign it after Advise and compare it during removal. While
        /// it is null, BuildStarting returns without effect.
        /// </summary>
        public BuilderEvents_BuildStartingEventHandler m_BuildStartingDelegate;
        public BuilderEvents_BuildDoneEventHandler m_BuildDoneDelegate;
        public BuilderEvents_StepStartingEventHandler m_StepStartingDelegate;
        public BuilderEvents_StepStartedEventHandler m_StepStartedDelegate;
        public BuilderEvents_StepDoneEventHandler m_StepDoneDelegate;
        public BuilderEvents_BuildMessageEventHandler m_BuildMessageDelegate;
        /// <summary>
        /// Connection cookie written by IConnectionPoint.Advise through its out argument. Remove
        /// passes it to Unadvise to detach exactly this sink. It is 0 until Advise fills it in.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Called by the server through the BuilderEvents interface. It forwards the call to the
        /// stored handler if one is set.
        /// </summary>
        public void BuildStarting() {
            if (m_BuildStartingDelegate != null) { 
                m_BuildStartingDelegate();
                return;
            }
        }
        
        /// <summary>
        /// Passes the completion status to the handler unchanged; with no handler the call is
        /// dropped.
        /// </summary>
        public void BuildDone(VisBuildSvr.BuildCompletionStatusEnum status) {
            if (m_BuildDoneDelegate != null) { 
                m_BuildDoneDelegate(status);
                return;
            }
        }
        
        /// <summary>
        /// flag is passed by reference so a value the handler writes goes back to the server.
        /// With no handler it returns as the server sent it.
        /// </summary>
        public void StepStarting(VisBuildSvr.IStep step, ref bool flag) {
            // The sink passes the caller's own flag variable by reference, so the server sees any
            // value the handler assigns.
            if (m_StepStartingDelegate != null) { 
                m_StepStartingDelegate(step, ref flag);
                return;
            }
        }
        
        /// <summary>
        /// Forwards the step object as the server sent it; with no handler the call returns at
        /// once.
        /// </summary>
        public void StepStarted(VisBuildSvr.IStep step) {
            if (m_StepStartedDelegate != null) { 
                m_StepStartedDelegate(step);
                return;
            }
        }
        
        /// <summary>
        /// Same pattern as StepStarted, using the StepDone delegate.
        /// </summary>
        public void StepDone(VisBuildSvr.IStep step) {
            if (m_StepDoneDelegate != null) { 
                m_StepDoneDelegate(step);
                return;
            }
        }
        
        /// <summary>
        /// Forwards the message text and its log level together; with no handler nothing happens.
        /// </summary>
        public void BuildMessage(string message, VisBuildSvr.LogLevelEnum level) {
            if (m_BuildMessageDelegate != null) { 
                m_BuildMessageDelegate(message, level);
                return;
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly, such as the provider, creates sinks. Setting
        /// the cookie to 0 and every delegate to null repeats the field defaults and leaves the
        /// sink inert until the provider assigns one delegate.
        /// </summary>
        internal BuilderEvents_SinkHelper() {
            m_dwCookie = 0;
            m_BuildStartingDelegate = null;
            m_BuildDoneDelegate = null;
            m_StepStartingDelegate = null;
            m_StepStartedDelegate = null;
            m_StepDoneDelegate = null;
            m_BuildMessageDelegate = null;
        }
    }

    internal sealed partial class BuilderEvents_EventProvider :
        VisBuildSvr.BuilderEvents_Event,
        System.IDisposable {
        /// <summary>
        /// Set by the constructor. Init asks it for the connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds every sink created by any of the six add methods, in the order they were added.
        /// The remove methods count all of them, not just the sinks for one event. It is null
        /// before the first add and again after the last sink is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the first add and again after the last remove. The add methods use null as
        /// the signal to call Init, so this field and the sink list are created and cleared
        /// together.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the server's connection point for the build events interface and starts an
        /// empty sink list. It is called only from the add methods, under the lock, when
        /// m_ConnectionPoint is null. If FindConnectionPoint throws, the list is not created and
        /// the exception leaves the calling add method.
        /// </summary>
        private void Init() {
            // These 16 bytes form the interface ID passed to FindConnectionPoint; this Guid
            // constructor requires an array of exactly 16 bytes.
            System.Guid tmpGUID = new System.Guid(new byte[] { 
                    19, 
                    58, 
                    230, 
                    255, 
                    233, 
                    194, 
                    97, 
                    66, 
                    154, 
                    158, 
                    44, 
                    133, 
                    14, 
                    120, 
                    199, 
                    245});
            // The ref argument matches the IConnectionPointContainer.FindConnectionPoint
            // signature. The connection point found is written straight into the field.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpGUID, out m_ConnectionPoint);
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Subscribes one handler. Each call creates its own sink and its own Advise connection, so
        /// adding the same handler twice gives two sinks, and the server calls that handler twice
        /// per event.
        /// </summary>
        public void add_BuildStarting(BuilderEvents_BuildStartingEventHandler handler) {
            VisBuildSvr.BuilderEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                // Monitor.Enter with ref __lockTaken sets the flag only once the lock is held, so
                // finally exits only a lock that was actually taken. All twelve add and remove
                // methods in this class lock the same provider object.
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Init event sink on the first sink added:
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                sinkHelper = new VisBuildSvr.BuilderEvents_SinkHelper();
                // If Advise throws, the new sink is never added to the list. The exception leaves
                // through finally, which releases the lock. The cookie is written directly into
                // the sink's own field.
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                // The delegate is stored only after Advise succeeds. Until then the sink's field
                // is null and it forwards nothing.
                sinkHelper.m_BuildStartingDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unsubscribes by delegate equality, which compares target and method, so a new delegate
        /// built from the same method on the same object still matches. Each call removes only the
        /// first matching sink, so a handler added twice needs two removes. If nothing matches, or
        /// the list is null, nothing changes.
        /// </summary>
        public void remove_BuildStarting(BuilderEvents_BuildStartingEventHandler handler) {
            int count;
            int index;
            VisBuildSvr.BuilderEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Look for matching delegate and remove it:
                if ((m_aEventSinkHelpers != null)) {
                    // count is read before RemoveAt, so it includes the sink about to be removed.
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1)) {
                        sinkHelper = ((VisBuildSvr.BuilderEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_BuildStartingDelegate != null) 
                                    && sinkHelper.m_BuildStartingDelegate.Equals(handler))) {
                            // The loop must end right after RemoveAt: the list has shifted and
                            // count is stale, so going on could index past the end.
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // Example: with one BuildStarting sink and one BuildDone sink, count
                            // is 2, so removing either one keeps the connection point for the
                            // other. When only one sink is left, count is 1 and the release below
                            // runs.
                            if ((count > 1)) {
                                break;
                            }
                            // ReleaseComObject drops the runtime callable wrapper's reference to
                            // the connection point before the field is cleared.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            // Release the connection point if the last sink has been removed:
                            m_ConnectionPoint = null;
                            // Clearing both fields returns the provider to its starting state, so
                            // the next add calls Init again and gets a fresh connection point.
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Same steps as add_BuildStarting, but the handler goes into m_BuildDoneDelegate. The new
        /// sink shares the list and connection point with sinks for the other five events.
        /// </summary>
        public void add_BuildDone(BuilderEvents_BuildDoneEventHandler handler) {
            VisBuildSvr.BuilderEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Init event sink on the first sink added:
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                sinkHelper = new VisBuildSvr.BuilderEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_BuildDoneDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Only sinks whose m_BuildDoneDelegate is set can match. Sinks for other events in the
        /// shared list are skipped because that field is null in them.
        /// </summary>
        public void remove_BuildDone(BuilderEvents_BuildDoneEventHandler handler) {
            int count;
            int index;
            VisBuildSvr.BuilderEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Look for matching delegate and remove it:
                if ((m_aEventSinkHelpers != null)) {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1)) {
                        sinkHelper = ((VisBuildSvr.BuilderEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_BuildDoneDelegate != null) 
                                    && sinkHelper.m_BuildDoneDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // count covers sinks for every event, so removing the last BuildDone
                            // handler keeps the connection open while handlers for any other event
                            // remain.
                            if ((count > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            // Release the connection point if the last sink has been removed:
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a StepStarting handler through its own sink. The handler receives the
        /// server's flag through the sink's ref parameter.
        /// </summary>
        public void add_StepStarting(BuilderEvents_StepStartingEventHandler handler) {
            VisBuildSvr.BuilderEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Init event sink on the first sink added:
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                sinkHelper = new VisBuildSvr.BuilderEvents_SinkHelper();
                // Advise runs under the lock, so concurrent add and remove calls cannot interleave
                // between Init and the registration.
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_StepStartingDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the first sink whose StepStarting delegate equals handler, unregistering it from
        /// the server before the connection point can be released.
        /// </summary>
        public void remove_StepStarting(BuilderEvents_StepStartingEventHandler handler) {
            int count;
            int index;
            VisBuildSvr.BuilderEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Look for matching delegate and remove it:
                if ((m_aEventSinkHelpers != null)) {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1)) {
                        sinkHelper = ((VisBuildSvr.BuilderEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_StepStartingDelegate != null) 
                                    && sinkHelper.m_StepStartingDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            // Unadvise runs on the connection point even when the sink was the
                            // last one, because the release below happens only after the sink is
                            // detached.
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((count > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            // Release the connection point if the last sink has been removed:
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a StepStarted handler; the steps match the other add methods, apart from
        /// which sink field is set.
        /// </summary>
        public void add_StepStarted(BuilderEvents_StepStartedEventHandler handler) {
            VisBuildSvr.BuilderEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Init event sink on the first sink added:
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                sinkHelper = new VisBuildSvr.BuilderEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_StepStartedDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one StepStarted subscription; other sinks, including those for StepStarting or
        /// StepDone, are left in place.
        /// </summary>
        public void remove_StepStarted(BuilderEvents_StepStartedEventHandler handler) {
            int count;
            int index;
            VisBuildSvr.BuilderEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Look for matching delegate and remove it:
                if ((m_aEventSinkHelpers != null)) {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1)) {
                        sinkHelper = ((VisBuildSvr.BuilderEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_StepStartedDelegate != null) 
                                    && sinkHelper.m_StepStartedDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // Example: if three sinks exist and this is one of them, count is 3,
                            // so only this sink is unadvised and the rest keep receiving calls.
                            if ((count > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            // Release the connection point if the last sink has been removed:
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a StepDone handler; if this is the first sink of any kind, Init runs first
        /// and creates the shared connection point and list.
        /// </summary>
        public void add_StepDone(BuilderEvents_StepDoneEventHandler handler) {
            VisBuildSvr.BuilderEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Init event sink on the first sink added:
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                sinkHelper = new VisBuildSvr.BuilderEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_StepDoneDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one StepDone subscription by delegate equality; a handler that was never added
        /// leaves the state unchanged.
        /// </summary>
        public void remove_StepDone(BuilderEvents_StepDoneEventHandler handler) {
            int count;
            int index;
            VisBuildSvr.BuilderEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Look for matching delegate and remove it:
                if ((m_aEventSinkHelpers != null)) {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1)) {
                        sinkHelper = ((VisBuildSvr.BuilderEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_StepDoneDelegate != null) 
                                    && sinkHelper.m_StepDoneDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((count > 1)) {
                                break;
                            }
                            // Reached only when the removed sink was the single entry in the list.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            // Release the connection point if the last sink has been removed:
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a BuildMessage handler, which then receives each message and its log level
        /// from the server.
        /// </summary>
        public void add_BuildMessage(BuilderEvents_BuildMessageEventHandler handler) {
            VisBuildSvr.BuilderEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Init event sink on the first sink added:
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                sinkHelper = new VisBuildSvr.BuilderEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_BuildMessageDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one BuildMessage subscription; the loop scans from index 0, so with duplicates
        /// the earliest added sink goes first.
        /// </summary>
        public void remove_BuildMessage(BuilderEvents_BuildMessageEventHandler handler) {
            int count;
            int index;
            VisBuildSvr.BuilderEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Look for matching delegate and remove it:
                if ((m_aEventSinkHelpers != null)) {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1)) {
                        sinkHelper = ((VisBuildSvr.BuilderEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_BuildMessageDelegate != null) 
                                    && sinkHelper.m_BuildMessageDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((count > 1)) {
                                break;
                            }
                            // After this point, a later remove finds the list null and does
                            // nothing until another add runs Init.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            // Release the connection point if the last sink has been removed:
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// The cast throws InvalidCastException if container does not implement
        /// IConnectionPointContainer. Nothing else is set up until the first add.
        /// </summary>
        public BuilderEvents_EventProvider(object container) {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }

        /// <summary>
        /// Runs Finalize directly and then calls SuppressFinalize, so the garbage collector does
        /// not run the finalizer a second time for this object.
        /// </summary>
        public void Dispose() {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Same attributes as BuilderEvents_SinkHelper: the server reaches this sink only through the
    /// ApplicationEvents interface. Each instance carries the single delegate set by the add call
    /// that created it.
    /// </summary>
    [
        TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden),
        ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)
    ]
    public sealed class ApplicationEvents_SinkHelper : ApplicationEvents {
        /// <summary>
        /// Public so ApplicationEvents_EventProvider can assign and compare it. A null value makes
        /// ProjectModified a no-op.
        /// </summary>
        public ApplicationEvents_ProjectModifiedEventHandler m_ProjectModifiedDelegate;
        /// <summary>
        /// Its delegate type takes a name plus two ref arguments, matching PromptMacroValue.
        /// </summary>
        public ApplicationEvents_PromptMacroValueEventHandler m_PromptMacroValueDelegate;
        public ApplicationEvents_MacroModifiedEventHandler m_MacroModifiedDelegate;
        public ApplicationEvents_ProjectSavedEventHandler m_ProjectSavedDelegate;
        public ApplicationEvents_GlobalSubroutineStepsLoadedEventHandler m_GlobalSubroutineStepsLoadedDelegate;
        /// <summary>
        /// Its delegate type takes the password string by reference.
        /// </summary>
        public ApplicationEvents_PromptPasswordEventHandler m_PromptPasswordDelegate;
        /// <summary>
        /// Cookie from Advise for this sink; remove passes it to Unadvise.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Forwards the server's notification to the handler if one is set.
        /// </summary>
        public void ProjectModified() {
            if (m_ProjectModifiedDelegate != null) { 
                m_ProjectModifiedDelegate();
                return;
            }
        }
        
        /// <summary>
        /// flag and value are passed by reference, so values the handler assigns go back to the
        /// server. With no handler both return as the server sent them.
        /// </summary>
        public void PromptMacroValue(string name, ref bool flag, ref string value) {
            // The same caller variables are passed on by reference, so the handler's assignments
            // reach them directly.
            if (m_PromptMacroValueDelegate != null) { 
                m_PromptMacroValueDelegate(name, ref flag, ref value);
                return;
            }
        }
        
        /// <summary>
        /// Forwards the macro object and the kind of change as received.
        /// </summary>
        public void MacroModified(VisBuildSvr.IMacro macro, VisBuildSvr.ModificationTypeEnum modificationType) {
            if (m_MacroModifiedDelegate != null) { 
                m_MacroModifiedDelegate(macro, modificationType);
                return;
            }
        }
        
        /// <summary>
        /// Forwards the notification with no arguments; with no handler it returns at once.
        /// </summary>
        public void ProjectSaved() {
            if (m_ProjectSavedDelegate != null) { 
                m_ProjectSavedDelegate();
                return;
            }
        }
        
        /// <summary>
        /// Same forwarding pattern, for the GlobalSubroutineSteps notification.
        /// </summary>
        public void GlobalSubroutineStepsLoaded() {
            if (m_GlobalSubroutineStepsLoadedDelegate != null) { 
                m_GlobalSubroutineStepsLoadedDelegate();
                return;
            }
        }
        
        /// <summary>
        /// password is passed by reference, so the string the handler assigns goes back to the
        /// server. With no handler it returns unchanged.
        /// </summary>
        public void PromptPassword(ref string password) {
            // The handler works on the caller's own string variable, not a copy of it.
            if (m_PromptPasswordDelegate != null) { 
                m_PromptPasswordDelegate(ref password);
                return;
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly creates these sinks. All delegates start null
        /// and the cookie starts at 0, until the provider fills in one delegate and Advise sets the
        /// cookie.
        /// </summary>
        internal ApplicationEvents_SinkHelper() {
            m_dwCookie = 0;
            m_ProjectModifiedDelegate = null;
            m_PromptMacroValueDelegate = null;
            m_MacroModifiedDelegate = null;
            m_ProjectSavedDelegate = null;
            m_GlobalSubroutineStepsLoadedDelegate = null;
            m_PromptPasswordDelegate = null;
        }
    }

    internal sealed partial class ApplicationEvents_EventProvider :
        VisBuildSvr.ApplicationEvents_Event,
        System.IDisposable {
        /// <summary>
        /// Set by the constructor and used only by Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Shared by all six event types in this provider. It is null before the first add and
        /// after the last remove, and its Count decides when the connection point is released.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means no sinks are registered. Add uses that to trigger Init, and remove sets it
        /// back to null along with the list.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point for the application events interface and starts an empty
        /// sink list. It is called only under the lock from an add method when m_ConnectionPoint is
        /// null.
        /// </summary>
        private void Init() {
            // The 16 bytes form the interface ID of the event interface requested from the
            // container.
            System.Guid tmpGUID = new System.Guid(new byte[] {
                     84, 
                    142, 
                     80, 
                    221, 
                     51, 
                     51, 
                     60, 
                     68, 
                    137, 
                    181, 
                     15, 
                    254, 
                     41, 
                    188, 
                    194, 
                    158});
            // If the container has no connection point for this ID, the call throws and the list
            // below is never created.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpGUID, out m_ConnectionPoint);
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Subscribes one handler with its own sink and connection. Each add creates a separate
        /// Advise registration, even for a handler that is already subscribed.
        /// </summary>
        public void add_ProjectModified(ApplicationEvents_ProjectModifiedEventHandler handler) {
            VisBuildSvr.ApplicationEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                // The lock is on the provider itself and is shared by every add and remove in this
                // class.
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Init event sink on the first sink added:
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                sinkHelper = new VisBuildSvr.ApplicationEvents_SinkHelper();
                // On failure of Advise, the new sink is not stored and the lock is still released
                // by finally.
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_ProjectModifiedDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the first sink whose ProjectModified delegate equals handler, then releases the
        /// connection point if that sink was the only one left.
        /// </summary>
        public void remove_ProjectModified(ApplicationEvents_ProjectModifiedEventHandler handler) {
            int count;
            int index;
            VisBuildSvr.ApplicationEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Look for matching delegate and remove it:
                if ((m_aEventSinkHelpers != null)) {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1)) {
                        sinkHelper = ((VisBuildSvr.ApplicationEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_ProjectModifiedDelegate != null) 
                                    && sinkHelper.m_ProjectModifiedDelegate.Equals(handler))) {
                            // Removal from the list happens before Unadvise, so an exception from
                            // Unadvise still leaves the sink out of the list.
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // count was taken before RemoveAt; a value of 1 means the list is now
                            // empty.
                            if ((count > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            // Release the connection point if the last sink has been removed:
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a handler for the macro value prompt. Through the sink's ref parameters, that
        /// handler can supply flag and value back to the server.
        /// </summary>
        public void add_PromptMacroValue(ApplicationEvents_PromptMacroValueEventHandler handler) {
            VisBuildSvr.ApplicationEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Init event sink on the first sink added:
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                sinkHelper = new VisBuildSvr.ApplicationEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_PromptMacroValueDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one PromptMacroValue subscription; other event sinks in the shared list keep
        /// their connections.
        /// </summary>
        public void remove_PromptMacroValue(ApplicationEvents_PromptMacroValueEventHandler handler) {
            int count;
            int index;
            VisBuildSvr.ApplicationEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Look for matching delegate and remove it:
                if ((m_aEventSinkHelpers != null)) {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1)) {
                        sinkHelper = ((VisBuildSvr.ApplicationEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_PromptMacroValueDelegate != null) 
                                    && sinkHelper.m_PromptMacroValueDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((count > 1)) {
                                break;
                            }
                            // Releasing the wrapper here, and nulling the field, means the next
                            // add performs a new FindConnectionPoint.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            // Release the connection point if the last sink has been removed:
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a MacroModified handler; the steps match the other add methods apart from the
        /// sink field set.
        /// </summary>
        public void add_MacroModified(ApplicationEvents_MacroModifiedEventHandler handler) {
            VisBuildSvr.ApplicationEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Init event sink on the first sink added:
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                sinkHelper = new VisBuildSvr.ApplicationEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_MacroModifiedDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Matching uses the MacroModified field only, so a handler subscribed to another event
        /// with the same delegate is not affected.
        /// </summary>
        public void remove_MacroModified(ApplicationEvents_MacroModifiedEventHandler handler) {
            int count;
            int index;
            VisBuildSvr.ApplicationEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Look for matching delegate and remove it:
                if ((m_aEventSinkHelpers != null)) {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1)) {
                        sinkHelper = ((VisBuildSvr.ApplicationEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_MacroModifiedDelegate != null) 
                                    && sinkHelper.m_MacroModifiedDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // Example: with sinks for MacroModified and ProjectSaved, count is 2,
                            // so removing the MacroModified handler only unadvises its sink.
                            if ((count > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            // Release the connection point if the last sink has been removed:
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a ProjectSaved handler; the first add of any kind triggers Init.
        /// </summary>
        public void add_ProjectSaved(ApplicationEvents_ProjectSavedEventHandler handler) {
            VisBuildSvr.ApplicationEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Init event sink on the first sink added:
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                sinkHelper = new VisBuildSvr.ApplicationEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_ProjectSavedDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one ProjectSaved subscription, or does nothing if none matches or the list is
        /// null.
        /// </summary>
        public void remove_ProjectSaved(ApplicationEvents_ProjectSavedEventHandler handler) {
            int count;
            int index;
            VisBuildSvr.ApplicationEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Look for matching delegate and remove it:
                if ((m_aEventSinkHelpers != null)) {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1)) {
                        sinkHelper = ((VisBuildSvr.ApplicationEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_ProjectSavedDelegate != null) 
                                    && sinkHelper.m_ProjectSavedDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((count > 1)) {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            // Release the connection point if the last sink has been removed:
                            m_ConnectionPoint = null;
                            // Both fields are cleared together, keeping the paired state the add
                            // methods rely on.
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a GlobalSubroutineStepsLoaded handler through its own sink and cookie.
        /// </summary>
        public void add_GlobalSubroutineStepsLoaded(ApplicationEvents_GlobalSubroutineStepsLoadedEventHandler handler) {
            VisBuildSvr.ApplicationEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Init event sink on the first sink added:
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                sinkHelper = new VisBuildSvr.ApplicationEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_GlobalSubroutineStepsLoadedDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes the earliest added sink holding an equal GlobalSubroutineStepsLoaded delegate.
        /// </summary>
        public void remove_GlobalSubroutineStepsLoaded(ApplicationEvents_GlobalSubroutineStepsLoadedEventHandler handler) {
            int count;
            int index;
            VisBuildSvr.ApplicationEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Look for matching delegate and remove it:
                if ((m_aEventSinkHelpers != null)) {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1)) {
                        sinkHelper = ((VisBuildSvr.ApplicationEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_GlobalSubroutineStepsLoadedDelegate != null) 
                                    && sinkHelper.m_GlobalSubroutineStepsLoadedDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((count > 1)) {
                                break;
                            }
                            // Reached only when the list held exactly one sink before the removal.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            // Release the connection point if the last sink has been removed:
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes the password prompt handler. Through the ref parameter, that handler supplies
        /// the string the server receives back.
        /// </summary>
        public void add_PromptPassword(ApplicationEvents_PromptPasswordEventHandler handler) {
            VisBuildSvr.ApplicationEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Init event sink on the first sink added:
                if ((m_ConnectionPoint == null)) {
                    this.Init();
                }
                sinkHelper = new VisBuildSvr.ApplicationEvents_SinkHelper();
                m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
                sinkHelper.m_PromptPasswordDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one PromptPassword subscription; the last removal of any sink also releases the
        /// connection point.
        /// </summary>
        public void remove_PromptPassword(ApplicationEvents_PromptPasswordEventHandler handler) {
            int count;
            int index;
            VisBuildSvr.ApplicationEvents_SinkHelper sinkHelper;
            bool __lockTaken = false;
            try {
                System.Threading.Monitor.Enter(this, ref __lockTaken);
                // Look for matching delegate and remove it:
                if ((m_aEventSinkHelpers != null)) {
                    count = m_aEventSinkHelpers.Count;
                    for (index = 0; (index < count); index = (index + 1)) {
                        sinkHelper = ((VisBuildSvr.ApplicationEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                        if (((sinkHelper.m_PromptPasswordDelegate != null) 
                                    && sinkHelper.m_PromptPasswordDelegate.Equals(handler))) {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if ((count > 1)) {
                                break;
                            }
                            // The connection point wrapper is released only after the final sink
                            // has been unadvised.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            // Release the connection point if the last sink has been removed:
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                if (__lockTaken) System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// The cast fails with InvalidCastException if container does not implement
        /// IConnectionPointContainer. No connection point is looked up until the first add.
        /// </summary>
        public ApplicationEvents_EventProvider(object container) {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Calls Finalize and then SuppressFinalize, so the garbage collector will not finalize
        /// this object again.
        /// </summary>
        public void Dispose() {
            Finalize();
            System.GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// The Guid attribute gives the enum a fixed identity for COM. Values 0 to 2 name three
    /// contexts, and vbldContextCount, 3, equals the number of members declared before it.
    /// </summary>
    [
        Guid("54FFF808-5F5F-4DC2-94D8-FF06AF4B9170")
    ]
    public enum AppCreateContextEnum : int {
        vbldContextAutomation = 0,
        vbldContextGUI = 1,
        vbldContextCommandLine = 2,
        vbldContextCount = 3,
    }
}
