/*
 * Holds one record as four plain string properties, Name, Datum, Uhrzeit and Bemerkung, with no
 * parsing or checks.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System.Buffers.Text;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.IO.Ports;
using System.Net.Http;
using System.Runtime.Intrinsics.Arm;
using System.Runtime.Intrinsics.X86;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using UpsControl;
using File = System.IO.File;

public class Ereignis
{
    public string Name { get; set; }
    /// <summary>
    /// Datum and Uhrzeit are separate strings, so sorting or comparing records by time needs both
    /// parsed first.
    /// </summary>
    public string Datum { get; set; }
    public string Uhrzeit { get; set; }
    public string Bemerkung { get; set; }
}
