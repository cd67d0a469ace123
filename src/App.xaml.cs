#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Windows;

namespace EventSourcesExplorer {
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
        
        public static string ArgMPStr = "mp";
        
        public static string ArgExecutionListStr = "el";
        
        public static string ArgHelpStr = "help";
        
        public static string DllFileName = "Microsoft.EnterpriseManagement.AuthoringExtensibility.EventSourcesExplorerAddin";
        
        public static System.Collections.Generic.Dictionary<string, string> CommandLineArgs;
        
        private const int ATTACH_PARENT_PROCESS = -1; // AttachConsole flag to attach to parents' process console window

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern bool AttachConsole(int dwProcessId);

        private static global::System.Resources.ResourceManager ResMgr;

        public App() 
        { 
            // embedded resources named after the executable, loaded into App.ResMgr.
   
            string Namespace = System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            // The base name comes from the executable's file name, so EventSourcesExplorer.exe
            // gives "EventSourcesExplorer.Resource". Renaming the executable makes every ResMgr
            // lookup miss.
            ResMgr = new System.Resources.ResourceManager(Namespace + ".Resource", this.GetType().Assembly);

            EventSourcesExplorerCommon.MainWindow mainWindow = new EventSourcesExplorerCommon.MainWindow();
            mainWindow.Show();

        }
        
        private void DeployDLL()
        {
            byte[] bytes = (byte[])ResMgr.GetObject("Microsoft_EnterpriseManagement_AuthoringExtensibility_EventSourcesExplorerAddin");

            if (bytes == null)
            {
                System.Windows.MessageBox.Show("ABORT : Cannot retrieve dll from resources");
                return;
            }

            // Keeps everything up to and including the last backslash, so the DLL lands beside the
            // executable, where ExecuteDLLMethod loads it from.
            String path = System.Windows.Forms.Application.ExecutablePath.Substring(0, System.Windows.Forms.Application.ExecutablePath.LastIndexOf("\\") + 1);

            // FileMode.Create overwrites any DLL already at that path.
            using (System.IO.BinaryWriter writeBinary = new System.IO.BinaryWriter(System.IO.File.Open(path + DllFileName + ".dll", System.IO.FileMode.Create)))
            {
                writeBinary.Write(bytes);
                writeBinary.Flush();
            }

        }

        private object ExecuteDLLMethod(string ClassName, string Method, object[] Params)
        {
            try
            {
                string path = System.Windows.Forms.Application.ExecutablePath.Substring(0, System.Windows.Forms.Application.ExecutablePath.LastIndexOf("\\") + 1);

                System.Type type = System.Reflection.Assembly.LoadFrom(path + DllFileName + ".dll").GetType(DllFileName + "." + ClassName);
                System.Reflection.MethodInfo methodInfo;

                if (Params != null)
                {
                    // Holds one type per argument, in order, so GetMethod picks the overload that
                    // matches the runtime argument types.
                    System.Type[] ParamTypes = new System.Type[Params.GetUpperBound(0) + 1];

                    int i = 0;
                    foreach (object param in Params)
                    {
                        if (param != null)
                            ParamTypes[i] = param.GetType();
                        i++;
                    }

                    methodInfo = type.GetMethod(Method, ParamTypes);
                }
                else
                {
                    // With no arguments, the method is looked up by name alone.
                    methodInfo = type.GetMethod(Method);
                }

                // The class needs a public parameterless constructor, and each call creates a
                // fresh instance.
                System.Reflection.ConstructorInfo ctor = type.GetConstructor(System.Type.EmptyTypes);
                object ReflectionObject = ctor.Invoke(null);
                return methodInfo.Invoke(ReflectionObject, Params);
            }
            catch (Exception e)
            {
                // Every failure returns null, so a caller cannot tell it apart from a method that
                // returned null.
                return null;
            }
            
        }

        private void OnStartup(object sender, StartupEventArgs e)
        {
            string[] AcceptedParams = { ArgMPStr, ArgExecutionListStr, ArgHelpStr };

            // without args: graphical UI
            if(e.Args.Length == 0)
                return;
            
            // with args: command line UI
            AttachConsole(ATTACH_PARENT_PROCESS);

            try
            {
                ArgumentsParser parser = new ArgumentsParser(e.Args, AcceptedParams);

                CommandLineArgs = parser.Parameters;

                // Help goes through the exception path, so the usage text is printed and the app
                // shuts down with exit code -1, the same as for an invalid argument.
                if (parser.Parameters.ContainsKey(ArgHelpStr))
                    throw new System.ArgumentException(ResMgr.GetString("CmdLUsageString"));
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                System.Windows.Application.Current.Shutdown(-1);
            }
            

        }

        private void AppExit(object sender, ExitEventArgs e)
        {

        }


        private class ArgumentsParser
        {
            private Dictionary<string, string> _parameters;
            private IList<string> _acceptedParams;

            public ArgumentsParser(string[] Args, string[] AcceptedParams)
            {
                _parameters = new Dictionary<string, string>();
                _acceptedParams = AcceptedParams;

                // Splits off a leading - or / and the first colon. With a count of 3, later colons
                // stay in the value, so "/mp:C:\a.xml" gives "", "mp", "C:\a.xml".
                System.Text.RegularExpressions.Regex splitter = new System.Text.RegularExpressions.Regex(@"^-|^/|:", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);

                string[] Splitted;
                string Param = null;

                foreach (string s in Args)
                {

                    // only a switch (- or / in front) is split, so a value such as C:\file keeps its colon
                    Splitted = (s.StartsWith("-", StringComparison.Ordinal) || s.StartsWith("/", StringComparison.Ordinal)) ? splitter.Split(s, 3) : new string[] { s };

                    // For example, "/mp a.xml /help" yields mp = a.xml and help = true.
                    switch (Splitted.Length)
                    {
                        // Plain value: assign it to the pending switch
                        case 1:
                            AddToParams(Param, Splitted[0]);
                            Param = null;
                            continue;

                        // New switch: store the pending one as "true", keep this one pending
                        case 2:
                            AddToParams(Param, "true");
                            Param = Splitted[1];
                            continue;

                        // Switch with its value (switch:value)
                        case 3:
                            AddToParams(Param, "true");

                            Param = Splitted[1];

                            // A switch with an empty value, such as "/mp:", is rejected instead of
                            // stored.
                            if (Splitted[2].Length == 0)
                                throw new ArgumentException(ResMgr.GetString("CmdLErrorString") + ResMgr.GetString("CmdLUsageString"));

                            AddToParams(Param, Splitted[2]);
                            Param = null;
                            continue;

                        default:
                            continue;

                    }

                }

                // A switch still pending after the last argument is stored as "true".
                AddToParams(Param, "true");
            }


            private void AddToParams(string Param, string Value)
            {
                // Switch names compare case-sensitively, so "/MP" is dropped. Unknown switches and
                // values with no pending switch are ignored, and the first occurrence of a switch
                // wins.
                if (_acceptedParams.Contains(Param) && Param != null && Param.Length > 0 && !_parameters.ContainsKey(Param))
                    _parameters.Add(Param, Value);
            }

            public Dictionary<string,string> Parameters
            {
                get { return _parameters; }
            }

            public string this[string Param]
            {
                // Throws KeyNotFoundException for a switch that was not given.
                get { return (_parameters[Param]); }
            }

        }
    }
}
