/*
 * Checks the two event providers against BuilderStandIn and ApplicationStandIn. Each test creates
 * a provider from the event interface's ComEventInterfaceAttribute, adds handlers, then acts as
 * the server by calling every advised sink. The assertions cover four things: each event reaches
 * only its own handler, and ref arguments written by handlers come back to the caller; removal
 * unadvises one sink per matching delegate, and the last removal releases the connection point;
 * Dispose unadvises everything; a failed lookup leaves the provider's lock free. Lookups and
 * ConnectionPointHeld show when the provider fetched or gave up the connection point.
 */
namespace VisBuildSvr.Tests {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using VisBuildSvr.Stubs;
    using Xunit;

    public class EventProviderTests {
        /// <summary>
        /// Empty on purpose: Assert.Same checks that this very object reaches the handler.
        /// </summary>
        class Step : IStep {
        }

        class Macro : IMacro {
        }

        // With no COM runtime here, this does the runtime's part: it creates the provider that
        // the event interface names, with the server object.
        static T Events<T>(object serverObject) {
            var attribute = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ComEventInterfaceAttribute));
            return (T)Activator.CreateInstance(attribute.EventProvider, serverObject);
        }

        [Fact]
        public void BuilderEventsReachTheirHandlersAndTheFlagGoesBack() {
            var builder = new BuilderStandIn();
            var events = Events<BuilderEvents_Event>(builder);
            var calls = new List<string>();
            var step = new Step();
            events.BuildStarting += () => calls.Add("BuildStarting");
            events.BuildDone += status => calls.Add("BuildDone " + (int)status);
            // serverFlag starts false, so the later Assert.True passes only if the handler's write
            // comes back through ref.
            events.StepStarting += (IStep s, ref bool flag) => { Assert.Same(step, s); flag = true; calls.Add("StepStarting"); };
            events.StepStarted += s => { Assert.Same(step, s); calls.Add("StepStarted"); };
            events.StepDone += s => { Assert.Same(step, s); calls.Add("StepDone"); };
            events.BuildMessage += (message, level) => calls.Add(message + " " + (int)level);

            bool serverFlag = false;
            // Sinks are walked in the order they were advised, and each one is sent all six calls.
            foreach (BuilderEvents sink in builder.Sinks) {
                sink.BuildStarting();
                sink.StepStarting(step, ref serverFlag);
                sink.StepStarted(step);
                sink.StepDone(step);
                sink.BuildMessage("compiling", (LogLevelEnum)2);
                sink.BuildDone((BuildCompletionStatusEnum)3);
            }

            // Each sink runs only its own handler, so entries follow the order the handlers were
            // added, not the order the calls were made: the second sink answers BuildDone before
            // the third answers StepStarting.
            Assert.Equal(new[] { "BuildStarting", "BuildDone 3", "StepStarting", "StepStarted", "StepDone", "compiling 2" }, calls);
            Assert.True(serverFlag);
        }

        [Fact]
        public void ApplicationEventsReachTheirHandlersAndTheAnswersGoBack() {
            var application = new ApplicationStandIn();
            var events = Events<ApplicationEvents_Event>(application);
            var calls = new List<string>();
            var macro = new Macro();
            events.ProjectModified += () => calls.Add("ProjectModified");
            // For OUTDIR the answer is OUTDIR=bin; these handlers add no entries, so calls gets
            // four.
            events.PromptMacroValue += (string name, ref bool flag, ref string answer) => { flag = true; answer = name + "=bin"; };
            events.MacroModified += (m, type) => { Assert.Same(macro, m); calls.Add("MacroModified " + (int)type); };
            events.ProjectSaved += () => calls.Add("ProjectSaved");
            events.GlobalSubroutineStepsLoaded += () => calls.Add("GlobalSubroutineStepsLoaded");
            events.PromptPassword += (ref string answer) => answer = "secret";

            bool macroFlag = false;
            string value = null, password = null;
            foreach (ApplicationEvents sink in application.Sinks) {
                sink.ProjectModified();
                sink.PromptMacroValue("OUTDIR", ref macroFlag, ref value);
                sink.MacroModified(macro, (ModificationTypeEnum)1);
                sink.ProjectSaved();
                sink.GlobalSubroutineStepsLoaded();
                sink.PromptPassword(ref password);
            }

            Assert.Equal(new[] { "ProjectModified", "MacroModified 1", "ProjectSaved", "GlobalSubroutineStepsLoaded" }, calls);
            Assert.True(macroFlag);
            Assert.Equal("OUTDIR=bin", value);
            Assert.Equal("secret", password);
        }

        [Fact]
        public void RemovingHandlersUnadvisesOnlyTheirOwnAndTheLastReleasesTheConnectionPoint() {
            var builder = new BuilderStandIn();
            var events = Events<BuilderEvents_Event>(builder);
            int first = 0, second = 0;
            // Held in variables so that removal passes equal delegates.
            BuilderEvents_BuildStartingEventHandler firstHandler = () => first++;
            BuilderEvents_BuildStartingEventHandler secondHandler = () => second++;
            Action raise = () => { foreach (BuilderEvents sink in builder.Sinks) sink.BuildStarting(); };

            events.BuildStarting += firstHandler;
            events.BuildStarting += secondHandler;
            // Adding the same delegate twice advises two sinks, giving three in all.
            events.BuildStarting += secondHandler;
            // A new lambda with the same body equals no added delegate, so nothing is unadvised.
            events.BuildStarting -= () => first++;
            Assert.Equal(3, builder.Sinks.Count);
            // Only one of the two secondHandler sinks goes; the raise then counts first 1, second
            // 1.
            events.BuildStarting -= secondHandler;
            raise();
            Assert.Equal(new[] { 1, 1 }, new[] { first, second });
            events.BuildStarting -= secondHandler;
            raise();
            Assert.Equal(new[] { 2, 1 }, new[] { first, second });
            Assert.Single(builder.Sinks);

            // The last removal empties the sinks and releases the connection point.
            events.BuildStarting -= firstHandler;
            Assert.Empty(builder.Sinks);
            Assert.False(builder.ConnectionPointHeld);

            events.BuildStarting += firstHandler;
            raise();
            // The first lookup happened at the first add; adding again after the release fetched
            // the connection point anew.
            Assert.Equal(2, builder.Lookups);
            Assert.Equal(3, first);
        }

        [Fact]
        public void DisposeUnadvisesEveryHandlerAndReleasesTheConnectionPoint() {
            var application = new ApplicationStandIn();
            var events = Events<ApplicationEvents_Event>(application);
            events.ProjectSaved += () => { };
            events.PromptPassword += (ref string answer) => { };
            Assert.True(application.ConnectionPointHeld);

            ((IDisposable)events).Dispose();

            Assert.Empty(application.Sinks);
            Assert.False(application.ConnectionPointHeld);
            // After Dispose an add starts afresh, with a second lookup and a single sink.
            events.ProjectSaved += () => { };
            Assert.Equal(2, application.Lookups);
            Assert.Single(application.Sinks);
        }

        [Fact]
        public void AServerObjectWithoutTheConnectionPointFailsTheAddAndLeavesTheProviderUnlocked() {
            // The application provider asks a BuilderStandIn, whose connection point is for
            // BuilderEvents, so FindConnectionPoint throws.
            var events = Events<ApplicationEvents_Event>(new BuilderStandIn());

            var error = Assert.Throws<COMException>(() => events.ProjectModified += () => { });

            // Matches the CONNECT_E_NOCONNECTION constant in ServerObject.
            Assert.Equal(unchecked((int)0x80040200), error.ErrorCode);
            bool locked = false;
            // Monitor is reentrant, so the lock must be tried from another thread to see whether
            // the throw left it held.
            var thread = new Thread(() => { locked = Monitor.TryEnter(events); if (locked) Monitor.Exit(events); });
            thread.Start();
            thread.Join();
            Assert.True(locked);
        }
    }
}
