/*
 * Shows the application splash screen at startup, closes it later, and shows an About box through
 * the same splash screen object. LoadSplashScreen and ShowAboutBox both look for a .splash file
 * beside the entry assembly, named after it. Before loading that file, they style the screen with
 * bold Arial and the shared default font colour and size. ShowAboutBox reuses the screen made by
 * LoadSplashScreen while it is open, but builds a new one once CloseSplashScreen has released it.
 * Errors are traced and rethrown to the caller.
 */
using System;
using System.Reflection;
using System.IO;
using System.Drawing;
using Agilent.MassSpectrometry.CommonControls.TallalorSplashScreen;
using Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyTrace;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    class SplashScreenManager
    {
        private ITallalorSplashScreen m_splashScreen = null;

        internal void LoadSplashScreen()
        {
            string functionName = "SplashScreenManager.LoadSplashScreen";
            TraceMe.Entry(TraceVerbosityEnum.NORMAL, functionName);
            try
            {
                Assembly aTargetAssembly = Assembly.GetEntryAssembly();
                // For an entry assembly app.exe this yields app.splash in the same folder.
                string splashFile = Path.Combine(Path.GetDirectoryName(aTargetAssembly.Location),
                    Path.GetFileNameWithoutExtension(aTargetAssembly.Location) + ".splash");
                m_splashScreen = new SplashScreen();
                m_splashScreen.FontColor = Globals.DEF_FONT_COLOR;
                m_splashScreen.FontFamily = "Arial";
                m_splashScreen.FontSize = Globals.DEF_FONT_SIZE;
                m_splashScreen.FontStyle = FontStyle.Bold;
                // A missing file is only traced, and the screen is still shown without Init.
                if (File.Exists(splashFile))
                {
                    m_splashScreen.Init(splashFile);
                }
                else
                {
                    TraceMe.TraceError(TraceVerbosityEnum.NORMAL, functionName, "OptimatorUI splash file is not available");                    
                }
                m_splashScreen.Show();

            }
            catch (Exception e)
            {
                TraceMe.TraceException(TraceVerbosityEnum.NORMAL, functionName, e.ToString());
                throw;
            }
            finally
            {
                TraceMe.Exit(TraceVerbosityEnum.FULL, functionName);
            }
        }

        internal void CloseSplashScreen()
        {
            TraceMe.Entry(TraceVerbosityEnum.NORMAL, "SplashScreenManager.CloseSplashScreen()");
            // The null check makes a second call, or a call before LoadSplashScreen, do nothing;
            // clearing the field lets ShowAboutBox build a fresh screen later.
            if (m_splashScreen != null)
            {
                m_splashScreen.Close();
                m_splashScreen = null;
            }
            TraceMe.Exit(TraceVerbosityEnum.NORMAL, "SplashScreenManager.CloseSplashScreen()");
        }

        internal void ShowAboutBox()
        {
            string functionName = "SplashScreenManager.ShowAboutBox";
            TraceMe.Entry(TraceVerbosityEnum.NORMAL, functionName);
            try
            {
                // Unlike LoadSplashScreen, a missing file here skips Init without tracing an
                // error.
                if (m_splashScreen == null)
                {
                    Assembly aTargetAssembly = Assembly.GetEntryAssembly();
                    string splashFile = Path.Combine(Path.GetDirectoryName(aTargetAssembly.Location),
                    Path.GetFileNameWithoutExtension(aTargetAssembly.Location) + ".splash");
                    m_splashScreen = new SplashScreen();

                    m_splashScreen.FontColor = Globals.DEF_FONT_COLOR;
                    m_splashScreen.FontFamily = "Arial";
                    m_splashScreen.FontSize = Globals.DEF_FONT_SIZE;
                    m_splashScreen.FontStyle = FontStyle.Bold;
                    if (File.Exists(splashFile))
                    {
                        m_splashScreen.Init(splashFile);
                    }
                }       
                // When the screen was created earlier by LoadSplashScreen and not yet closed, the
                // About box uses that existing object and whatever it loaded.
                m_splashScreen.ShowAboutBox();
            }
            catch (Exception e)
            {
                TraceMe.TraceException(TraceVerbosityEnum.NORMAL, functionName, e.ToString());
                throw;
            }
            finally
            {
                TraceMe.Exit(TraceVerbosityEnum.NORMAL, functionName);
            }

        }
    }
}
