/*
 * Sets the ArcGIS Runtime license and initializes the runtime at startup, writing any
 * initialization error to the console so startup continues.
 */
using Esri.ArcGISRuntime;
using System;
using System.Windows;

namespace HL7000
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // Setup runs only when the runtime is not yet initialized, so the license is set
            // before the first Initialize call.
            if (!ArcGISRuntimeEnvironment.IsInitialized)
            {
                ArcGISRuntimeEnvironment.SetLicense("YOUR_ARCGIS_RUNTIME_LICENSE_KEY");
                try
                {
                    ArcGISRuntimeEnvironment.Initialize();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Unable to initialize the ArcGIS Runtime with the client ID provided: " + ex.Message);
                }

            }
        }
    }
}
