// Subscribes to the server's builder and application events, as a client of the library would,
// with the stand-in objects from stubs/ in place of the server and this program playing it.
namespace Example {
    using System;
    using System.Runtime.InteropServices;
    using VisBuildSvr;
    using VisBuildSvr.Stubs;

    /// <summary>
    /// Handlers cast the IStep they get back to Step to print Name, so the steps passed to the
    /// sinks below must be of this class.
    /// </summary>
    class Step : IStep {
        public readonly string Name;
        public Step(string name) { Name = name; }
    }

    static class Program {
        // What the runtime does when code first subscribes to an event of a server object.
        static T Events<T>(object serverObject) {
            // GetCustomAttribute returns null when T has no ComEventInterfaceAttribute, so T must
            // be one of the _Event interfaces.
            var attribute = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ComEventInterfaceAttribute));
            return (T)Activator.CreateInstance(attribute.EventProvider, serverObject);
        }

        static void Main() {
            var builder = new BuilderStandIn();
            var application = new ApplicationStandIn();
            // Each call makes a provider of its own; nothing is looked up on the server object
            // until the first handler is added.
            var builderEvents = Events<BuilderEvents_Event>(builder);
            var applicationEvents = Events<ApplicationEvents_Event>(application);

            // Kept in a variable because the removal further down must pass an equal delegate; a
            // second lambda with the same body would match nothing.
            BuilderEvents_StepDoneEventHandler stepDone = step => Console.WriteLine("StepDone: " + ((Step)step).Name);
            builderEvents.BuildStarting += () => Console.WriteLine("BuildStarting");
            builderEvents.StepStarting += (IStep step, ref bool flag) => {
                // Clean gets true and Compile false, which the server-side lines print back as
                // True, then False.
                flag = ((Step)step).Name == "Clean";
                Console.WriteLine("StepStarting: " + ((Step)step).Name + ", flag set to " + flag);
            };
            builderEvents.StepDone += stepDone;
            builderEvents.BuildMessage += (message, level) => Console.WriteLine("BuildMessage (level " + (int)level + "): " + message);
            builderEvents.BuildDone += status => Console.WriteLine("BuildDone: status " + (int)status);
            // For OUTDIR this answers outdir-value; flag is left alone, so macroFlag stays false.
            applicationEvents.PromptMacroValue += (string name, ref bool flag, ref string value) => {
                value = name.ToLowerInvariant() + "-value";
                Console.WriteLine("PromptMacroValue: " + name + ", answering " + value);
            };
            applicationEvents.PromptPassword += (ref string answer) => {
                answer = new string('*', 8);
                Console.WriteLine("PromptPassword: answering " + answer);
            };

            // Playing the server: a build of two steps and one macro prompt.
            foreach (BuilderEvents sink in builder.Sinks) sink.BuildStarting();
            foreach (var step in new[] { new Step("Clean"), new Step("Compile") }) {
                // Reset for each step so one step's answer does not carry into the next.
                bool flag = false;
                // Every sink gets every call, but only the sink advised for StepStarting runs a
                // handler.
                foreach (BuilderEvents sink in builder.Sinks) sink.StepStarting(step, ref flag);
                Console.WriteLine("  server got StepStarting flag " + flag + " for " + step.Name);
                // The level enum declares no members; 1 passes through as a plain integer.
                foreach (BuilderEvents sink in builder.Sinks) sink.BuildMessage(step.Name + " finished", (LogLevelEnum)1);
                foreach (BuilderEvents sink in builder.Sinks) sink.StepDone(step);
            }
            bool macroFlag = false;
            string macro = null;
            foreach (ApplicationEvents sink in application.Sinks) sink.PromptMacroValue("OUTDIR", ref macroFlag, ref macro);
            Console.WriteLine("  server got macro value " + macro);
            string password = "";
            foreach (ApplicationEvents sink in application.Sinks) sink.PromptPassword(ref password);
            Console.WriteLine("  server got password " + password);
            foreach (BuilderEvents sink in builder.Sinks) sink.BuildDone((BuildCompletionStatusEnum)0);

            builderEvents.StepDone -= stepDone;
            // One sink is advised per added handler, so five builder handlers minus the StepDone
            // one leave 4.
            Console.WriteLine("Builder sinks after removing the StepDone handler: " + builder.Sinks.Count);
            ((IDisposable)builderEvents).Dispose();
            ((IDisposable)applicationEvents).Dispose();
            // False once Dispose has unadvised every sink and released the connection point.
            Console.WriteLine("Builder connection point held: " + builder.ConnectionPointHeld);
            Console.WriteLine("Application connection point held: " + application.ConnectionPointHeld);
        }
    }
}
