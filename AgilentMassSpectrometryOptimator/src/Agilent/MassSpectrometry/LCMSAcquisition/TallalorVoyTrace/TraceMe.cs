using System;
using System.Runtime.InteropServices;

namespace Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyTrace
{
	/// <summary>
	/// Static wrapper over the native tracing library. Every public method swallows all exceptions
	/// and returns silently, so tracing can never break the caller even if the DLL is missing or
	/// fails.
	/// </summary>
	internal class TraceMe
	{
		#region DllAPI
        // The C-stype API that actually does the tracing
        [DllImport("ctrace01.dll", EntryPoint="?CTrace_Entry@@YA_NJJPAG@Z", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        static private extern bool CTrace_Entry(int lModuleId, int level, string funcName);
        [DllImport("ctrace01.dll", EntryPoint="?CTrace_CreateModuleId@@YA_NPAJ@Z", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        static private extern bool CTrace_CreateModuleId(ref int pVal);
        [DllImport("ctrace01.dll", EntryPoint="?CTrace_SetNameOfModule@@YA_NJPAG@Z", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        static private extern bool CTrace_SetNameOfModule (int lModuleId, string newVal);
        [DllImport("ctrace01.dll", EntryPoint="?CTrace_IsTraceOn@@YA_NXZ", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        static private extern bool CTrace_IsTraceOn();
        [DllImport("ctrace01.dll", EntryPoint="?CTrace_TracePrint@@YA_NJJPAG0@Z", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        static private extern bool CTrace_TracePrint(int lModuleId, int level, string funcName, 
            string strToTrace);
        [DllImport("ctrace01.dll", EntryPoint="?CTrace_GetTraceFlag@@YA_NPAJ@Z", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        static private extern bool CTrace_GetTraceFlag(ref int pVal);
        [DllImport("ctrace01.dll", EntryPoint="?CTrace_GetIndent@@YA_NPAJ@Z", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        static private extern bool CTrace_GetIndent(ref int pVal);
        [DllImport("ctrace01.dll", EntryPoint="?CTrace_Exit@@YA_NJJPAG@Z", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        static private extern bool CTrace_Exit(int lModuleId, int level, string funcName);
        [DllImport("ctrace01.dll", EntryPoint="?CTrace_GetNameOfModule@@YA_NJPAPAG@Z", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        static private extern bool CTrace_GetNameOfModule ( int lModuleId, ref string pVal );
        #endregion

        /// <summary>
        /// int.MinValue marks "no module registered"; every trace method checks it first and does
        /// nothing while it holds.
        /// </summary>
        private static int s_ModuleID = int.MinValue;        

        /// <summary>
        /// Must run before any other trace call, otherwise s_ModuleID stays int.MinValue and all
        /// tracing is skipped. Calling it again registers a new module id and overwrites the old
        /// one.
        /// </summary>
        public static void TR_SET_MODULE(string traceKey)
        {
            // A missing DLL or bad entry point throws here; the catch below leaves tracing
            // disabled instead of failing startup.
            try{
                // Creates
                if( !CTrace_CreateModuleId( ref s_ModuleID ) ) 
                {
                    // Reset, since the failed native call may have written a partial value through
                    // the ref argument.
                    s_ModuleID = int.MinValue;
                    return;
                }

                // sets the trace key name
                if( !CTrace_SetNameOfModule( s_ModuleID, traceKey ) )
                {
                    // Drop the id even though it was created, so tracing stays off unless the
                    // module also has a name.
                    s_ModuleID = int.MinValue;
                    return;
                }
            }catch{ s_ModuleID = int.MinValue; return ; }
        }

        public static void Entry(int level, string functionName)
        {   
            // if moduleId is == int.MinValue, it means that we couldn't create the 
            // module (or registering it as key), so ignore trace.
            if( s_ModuleID == int.MinValue )
                return;

            // Entry and Exit do not check CTrace_IsTraceOn, so they always reach the native
            // library once a module is set.
            try
            {
#pragma warning disable 168
                bool resultBool = CTrace_Entry(s_ModuleID, level, functionName);
#pragma warning restore
            }
            catch{}
        }

        public static void Exit(int level, string functionName)
        {
            // if moduleId is == int.MinValue, it means that we couldn't create the 
            // module (or registering it as key), so ignore trace.
            if( s_ModuleID == int.MinValue )
                return;

            try
            {
#pragma warning disable 168
                bool resultBool = CTrace_Exit(s_ModuleID, level, functionName);
#pragma warning restore
            }catch{}
        }

        [Obsolete("Instead of TracePrint use TraceInfo or TraceError or TraceWarning or TraceException as per need.", false )]
        public static void TracePrint(int level, string functionName, string message)
        {
            // if moduleId is == int.MinValue, it means that we couldn't create the 
            // module (or registering it as key), so ignore trace.
            if( s_ModuleID == int.MinValue )
                return;

            // The IsTraceOn check sits inside the try because it is also a native call that can
            // throw.
            try
            {
                // if not no need to do further processing.
                if( !CTrace_IsTraceOn() )
                    return;
#pragma warning disable 168
                bool resultBool = CTrace_TracePrint(s_ModuleID, level, functionName, message);
#pragma warning restore
            }
            catch{}
        }

        public static void TraceInfo(int level, string functionName, string message)
        {
            // if moduleId is == int.MinValue, it means that we couldn't create the 
            // module (or registering it as key), so ignore trace.
            if( s_ModuleID == int.MinValue )
                return;

            try
            {
                // if not no need to do further processing.
                if( !CTrace_IsTraceOn() )
                    return;

                // The "#Info: " prefix lets one native print call carry the message kind; the
                // warning, error and exception variants use their own prefixes the same way.
                string sInfo = "#Info: " + message;

#pragma warning disable 168
                bool resultBool = CTrace_TracePrint(s_ModuleID, level, functionName, sInfo);
#pragma warning restore
            }
            catch{}
        }

        public static void TraceInfo(int level, string functionName, 
            string message, params object[] formatArgs)
        {
            // if moduleId is == int.MinValue, it means that we couldn't create the 
            // module (or registering it as key), so ignore trace.
            if( s_ModuleID == int.MinValue )
                return;

            try
            {
                // if not no need to do further processing.
                if( !CTrace_IsTraceOn() )
                    return;

                // get the formated string
                string sFormated = GetFormatedString(message, formatArgs);
                // form the error message
                string sInfo = "#Info: " + sFormated;

#pragma warning disable 168
                bool resultBool = CTrace_TracePrint(s_ModuleID, level, functionName, sInfo);
#pragma warning restore
            }
            catch { }
        }

        public static void TraceWarning(int level, string functionName, string message)
        {
            // if moduleId is == int.MinValue, it means that we couldn't create the 
            // module (or registering it as key), so ignore trace.
            if( s_ModuleID == int.MinValue )
                return;

            try
            {
                // if not no need to do further processing.
                if( !CTrace_IsTraceOn() )
                    return;

                string sInfo = "#Warning: " + message;
#pragma warning disable 168
                bool resultBool = CTrace_TracePrint(s_ModuleID, level, functionName, sInfo);
#pragma warning restore
            }
            catch{}
        }

        public static void TraceWarning(int level, string functionName, 
            string message, params object[] formatArgs)
        {
            // if moduleId is == int.MinValue, it means that we couldn't create the 
            // module (or registering it as key), so ignore trace.
            if( s_ModuleID == int.MinValue )
                return;

            try
            {
                // if it is not on, no need to do further processing.
                if( !CTrace_IsTraceOn() )
                    return;

                // get the formated string
                string sFormated = GetFormatedString(message, formatArgs);
                // form the error message
                string sWarning = "#Warning: " + sFormated;
#pragma warning disable 168
                bool resultBool = CTrace_TracePrint(s_ModuleID, level, functionName, sWarning);
#pragma warning restore
            }
            catch{}
        }

        public static void TraceError(int level, string functionName, 
            string message, params object[] formatArgs)
        {
            // if moduleId is == int.MinValue, it means that we couldn't create the 
            // module (or registering it as key), so ignore trace.
            if( s_ModuleID == int.MinValue )
                return;

            try
            {
                // if it is not on, no need to do further processing.
                if( !CTrace_IsTraceOn() )
                    return;

                // get the formated string
                string sFormated = GetFormatedString(message, formatArgs);
                // form the error message
                string sError = "#Error: " + sFormated;
#pragma warning disable 168
                bool resultBool = CTrace_TracePrint(s_ModuleID, level, functionName, sError);
#pragma warning restore
            }
            catch{}
        }

        public static void TraceError(int level, string functionName, string message)
        {
            // if moduleId is == int.MinValue, it means that we couldn't create the 
            // module (or registering it as key), so ignore trace.
            if( s_ModuleID == int.MinValue )
                return;

            try
            {
                // if not no need to do further processing.
                if( !CTrace_IsTraceOn() )
                    return;

                string sError = "#Error: " + message;
#pragma warning disable 168
                bool resultBool = CTrace_TracePrint(s_ModuleID, level, functionName, sError);
#pragma warning restore
            }
            catch{}
        }

        public static void TraceException(int level, string functionName, string message)
        {
            // if moduleId is == int.MinValue, it means that we couldn't create the 
            // module (or registering it as key), so ignore trace.
            if( s_ModuleID == int.MinValue )
                return;

            try
            {
                // if not no need to do further processing.
                if( !CTrace_IsTraceOn() )
                    return;

                string sError = "#Exception: " + message;
#pragma warning disable 168
                bool resultBool = CTrace_TracePrint(s_ModuleID, level, functionName, sError);
#pragma warning restore
            }
            catch{}
        }

        public static void TraceException(int level, string functionName, string message, 
            params object[] formatArgs)
        {
            // if moduleId is == int.MinValue, it means that we couldn't create the 
            // module (or registering it as key), so ignore trace.
            if( s_ModuleID == int.MinValue )
                return;

            try
            {
                // if not no need to do further processing.
                if( !CTrace_IsTraceOn() )
                    return;

                // get the formated string
                string sFormated = GetFormatedString(message, formatArgs);
                string sError = "#Exception: " + sFormated;
#pragma warning disable 168
                bool resultBool = CTrace_TracePrint(s_ModuleID, level, functionName, sError);
#pragma warning restore
            }
            catch{}
        }

        /// <summary>
        /// ex.ToString() includes the type, message and stack trace. A null ex throws
        /// NullReferenceException here, outside any try, so this overload is the only one that can
        /// throw to the caller.
        /// </summary>
        public static void TraceException(int level, string functionName, Exception ex)
        {
            // if moduleId is == int.MinValue, it means that we couldn't create the 
            // module (or registering it as key), so ignore trace.
            if( s_ModuleID == int.MinValue )
                return;

            TraceException(level, functionName, ex.ToString());
        }

        /// <summary>
        /// Never returns null and never throws FormatException. Null or empty message gives a
        /// placeholder; null or empty args return the message unformatted, so literal braces
        /// survive. For example "a{0}" with args {5} gives "a5".
        /// </summary>
        private static string GetFormatedString(string message, params object[] formatArgs)
        {
            string sFormated;

            if( !String.IsNullOrEmpty(message) )
            {
                if( formatArgs != null && formatArgs.Length > 0 )
                {
                    try
                    {
                        sFormated = String.Format(message, formatArgs);
                    }
                    catch( FormatException fx )
                    {
                        // Keeps the raw message and appends the reason. For example "x{1}" with
                        // one arg gives "x{1} <#TraceFormatException:...>" instead of losing the
                        // trace.
                        sFormated = message + " <#TraceFormatException:" + fx.Message + ">";

                    }
                }
                else
                    sFormated = message;
            }
            else
            {
                sFormated = "<Null Or Empty string passed as trace message>";
            }

           return sFormated;
        }
	}
}
