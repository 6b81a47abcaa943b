using Microsoft.Win32;
using System;
using System.IO.Ports;
using System.Net.Http;
using System.IO;

namespace IpcShutdownService
{
    class Service
    {
        /// <summary>
        /// Relative path, so the check depends on the current working directory, not on the exe
        /// location.
        /// </summary>
        public static string ServiceExePath = "IpcShutdown\\IpcShutdownService.exe";

        private readonly HttpClient httpClient;
        /// <summary>
        /// The helper service answers plain text on these local endpoints.
        /// </summary>
        private string dotNetUrl = "http://localhost:8080/DotNetVersion";
        private string versionUrl = "http://localhost:8080/IpcShutdownServiceVersion";

        public Service()
        {
            httpClient = new HttpClient();
            UpsControl.Config.ipcShutdownServiceTitle = "IpcShutdownService";
            // Started without await from the constructor, so the version fields may still be empty
            // right after construction.
            LoadDllVersion();
        }

        /// <summary>
        /// An async void method runs without await, so exceptions other than HttpRequestException
        /// and the client's timeout (TaskCanceledException) are not caught here.
        /// </summary>
        public async void LoadDllVersion()
        {
            try
            {
                // Without the helper installed the version fields keep their previous values.
                if (File.Exists(ServiceExePath) == false)
                {
                    return;
                }

                // Cleared first so a partial failure does not leave an older value shown.
                UpsControl.AppData.ipcShutdownService_dotNetVersion = string.Empty;
                UpsControl.AppData.ipcShutdownService_version = string.Empty;

                HttpResponseMessage response = await httpClient.GetAsync(dotNetUrl);
                // A status other than success throws HttpRequestException and goes to the fallback
                // below.
                response.EnsureSuccessStatusCode();

                string message = await response.Content.ReadAsStringAsync();
                UpsControl.AppData.ipcShutdownService_dotNetVersion = "Framework-Version: " + message;


                response = await httpClient.GetAsync(versionUrl);
                response.EnsureSuccessStatusCode();

                message = await response.Content.ReadAsStringAsync();
                UpsControl.AppData.ipcShutdownService_version = "Version: " + message; ;

            }
            catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException)
            {
                // If the service cannot be reached or does not answer in time, fixed default
                // version texts are shown in place of real ones.
                UpsControl.AppData.ipcShutdownService_dotNetVersion = "Framework-Version: .NET Framework 4.8";
                UpsControl.AppData.ipcShutdownService_version = "Version: 1.02";
            }
        }       
    }
}
