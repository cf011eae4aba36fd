/*
 * Builds a set of hardware identifiers for this machine, checks activation responses against them,
 * records a first-launch time, and sends registration requests to an activation server. The
 * constructor reads network adapter, drive 0 and firmware serial numbers through WMI and the
 * Firmware class, then calls Initialize to decrypt the tokens2 table into the static tokens array,
 * then calls TimeCheck to load or store the first-launch ticks. The Validate overloads hash a
 * lowercased mix of hardware id and product strings with CRC32 or MD5, and VerifyCRC and VerifyMD5
 * also mix in each decrypted token, so they rely on Initialize having run. Encrypt and
 * DecryptBytes share one lazily created static RC2 provider with its encryptor and decryptor.
 * Register builds the server URL from the host, port and SSL settings, sends the identifiers by
 * GET or POST, and stores the outcome in LastStatusText and LastStatusCode.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using System.Collections.Specialized;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Management;
using TorvoTix.UdpEvent;
using System.Text;

namespace Licensing
{
    /// <summary>
    /// Configuration and validation of program licensing
    /// </summary>
    public class LicenseMgr
    {
        /// <summary>
        /// Name of the subkey under HKCU\CLSID that holds the per-application first-launch value
        /// read and written by TimeCheck.
        /// </summary>
        private const string baseKey = "{D2B44820-9886-4e12-A079-7A7D43CA82F2}";

        /// <summary>
        /// Decrypted strings, one per entry of tokens2 at the same index, filled by Initialize.
        /// VerifyCRC and VerifyMD5 iterate over this array, so it must be filled before either is
        /// called. Because it is static, every new instance overwrites it.
        /// </summary>
        private static string[] tokens;

        private string m_host;
        private string m_url;
        private string m_manUrl;
        private int m_port;
        private bool m_ssl;
        private bool m_post;

        /// <summary>
        /// Primary hardware id. It is the first MAC address found (colons removed), else the drive
        /// 0 serial, else the firmware serial. Register sends it by default, and the five-argument
        /// Validate tries it first and replaces it with whichever candidate matched.
        /// </summary>
        private string m_hwId;
        /// <summary>
        /// Every identifier collected, without duplicates. A MAC address appears both with colons
        /// and without. GetHardwareId walks this list by index when Validate looks for a match.
        /// </summary>
        private StringCollection m_idList;

        /// <summary>
        /// Sent as the Dummy request value. Register reads it before assigning it, so the first
        /// call on an instance sends null and later calls send a single space.
        /// </summary>
        private string dummy;

        /// <summary>
        /// Created on first use by either DecryptBytes or Encrypt, together with decryptor and
        /// encryptor; all three are shared by every instance.
        /// </summary>
        private static RC2CryptoServiceProvider rc2CSP = null;
        private static ICryptoTransform decryptor = null;
        private static ICryptoTransform encryptor = null;

        /// <summary>
        /// Key and IV given to the shared RC2 provider when DecryptBytes or Encrypt first creates
        /// it.
        /// </summary>
        private static byte[] key =  
			{ 
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 
            };

        private static byte[] iv =  
			{ 
                0x00, 0x00, 0x00, 0x00, 
                0x00, 0x00, 0x00, 0x00 
            };

        /// <summary>
        /// Encrypted entries. Initialize decrypts each one with Decrypt into the matching index of
        /// tokens; the array length sets how many tokens are tried.
        /// </summary>
        private static byte[][] tokens2 = new byte[][]{
        new byte[]{
  213,152,194,30,225,  167,6,62,136,146,
  100,170,98,33,111,164, 176,206,206,111,191,
 171,132,161,19,238, 228,104,136,154,149,89,
 24,31,123,80,63,46, 59,109},new byte[]{
  79,97,127,52,161,  43,221,82,146,222,
  153,83,32,72,133,209, 183,3,246,92,227,
 235,18,229,95,114, 243,157,252,216,85,156,
 198,81,61,227,175, 143,153,206},new byte[]{
  140,33,206,1,6,  164,111,33,94,202,
  93,96,121,152,196,217, 176,20,81,78,184,
 131,231,110,232,166, 104,189,61,196,46,3,
 199,97,32,41,181, 240,32,200},new byte[]{
  35,4,8,196,184,  30,33,40,187,158,
  143,150,158,199,24,186, 252,163,17,217,6,
 29,165,167,73,43, 162,35,113,110,136,233,
 2,203,39,129,98, 141,222,235
},new byte[]{
  104,8,252,235,129,  56,3,24,32,31,
  99,240,209,204,177,42, 194,192,251,66,22,
 94,2,173,21,67, 108,5,132,62,0,59,138,
 69,177,59,26, 40,115,37},new byte[]{
  237,7,148,125,123,  111,177,182,85,203,
  207,109,204,175,246,156, 149,252,192,208,140,
 117,141,254,7,126, 228,173,241,160,89,249,
 31,71,176,137,129, 63,104,217},new byte[]{
  217,113,177,71,7,  82,91,203,245,45,
  202,227,216,6,134,19, 208,177,231,83,182,
 51,124,125,24,40, 49,138,99,0,99,230,
 60,6,141,25,116, 67,78,41
},new byte[]{
  170,54,124,91,227,  122,144,229,173,245,
  79,55,192,24,181,252, 132,243,220,19,243,
 49,212,206,130,122, 252,132,78,87,107,64,
 105,51,76,71,23, 222,76,82},new byte[]{
  77,42,245,222,12,  13,65,33,200,29,
  95,221,150,31,25,8, 82,54,6,30,97,
 121,59,87,194,156, 212,95,11,120,143,155,
 125,214,239,147,232, 8,182,146},new byte[]{
  127,108,248,87,99,  8,35,115,141,152,
  82,239,231,26,50,70, 116,15,25,82,225,
 90,75,93,188,65, 240,11,13,105,176,221,
 245,234,228,205,241, 119,157,71
},new byte[]{
  107,76,143,10,51,  233,255,81,4,243,
  114,44,209,237,163,217, 185,28,207,87,40,
 163,104,164,220,127, 219,26,237,124,14,
 56,33,98,156,45, 85,89,164,219
},new byte[]{
  106,97,198,209,229,  248,10,164,78,99,
  125,245,77,133,76,216, 148,48,63,111,94,
 214,223,144,17,54, 214,248,59,201,176,47,
 32,251,229,190,210, 232,123,158
},new byte[]{
  223,3,3,144,73,  177,127,28,239,136,
  3,142,151,111,79,108, 170,149,235,167,37,
 158,126,109,198,156, 219,38,176,189,194,220,
 140,219,58,238,214, 19,3,34
},new byte[]{
  249,36,148,107,161,  69,22,242,134,144,
  201,173,202,79,201,19, 187,144,226,248,93,
 213,221,120,13,23, 159,8,85,25,106,180,
 211,96,209,52,2, 219,17,32},new byte[]{
  177,226,213,149,80,  65,51,104,200,74,
  102,121,132,236,87,147, 103,67,158,243,182,
 218,220,35,219,106, 75,218,189,50,25,44,
 134,109,45,149,248, 25,196,194
},new byte[]{
  200,160,106,74,235,  143,120,255,253,21,
  22,208,144,164,208,165, 236,40,237,250,124,
 147,18,216,62,53, 239,110,85,225,100,192,
 145,85,208,32,40, 163,111,209
},new byte[]{
  214,6,44,233,23,  211,193,28,151,123,
  80,104,132,47,200,137, 181,156,45,221,133,
 56,145,59,186,205, 157,72,70,16,251,127,
 210,17,234,222,243, 101,55,57},new byte[]{
  95,201,192,14,229,  172,0,136,58,143,
  167,113,51,88,34,26, 221,169,157,199,75,
 245,219,3,97,96, 253,228,43,156,97,146,
 142,26,178,50,214, 1,9,3},new byte[]{
  70,157,54,243,103,  237,183,67,48,79,
  235,53,23,213,192,109, 152,1,181,73,88,
 122,175,239,175,121, 131,190,225,244,42,
 130,203,209,129,178, 203,121,115,63
},new byte[]{
  15,253,124,70,60,  140,19,63,128,126,
  242,10,116,50,181,96, 252,171,116,39,236,
 196,150,194,225,201, 41,228,253,236,107,114,
 21,140,210,203,242, 163,133,98},new byte[]{
  154,120,24,12,110,  146,34,105,129,154,
  204,59,135,200,192,83, 154,134,222,251,78,
 228,194,200,231,244, 68,99,57,176,121,236,
 131,181,228,245,129, 201,46,154},new byte[]{
  5,51,251,50,154,  45,132,116,198,138,
  132,124,137,5,196,57, 235,166,8,222,83,
 183,12,210,20,160, 191,31,208,38,143,233,
 214,60,31,44,62, 225,200,143
},new byte[]{
  192,79,160,3,236,  85,46,46,89,40,
  153,32,114,62,226,126, 230,8,120,154,248,
 180,121,111,164,111, 30,236,88,115,213,177,
 80,24,165,12,89, 151,157,65},new byte[]{
  162,83,90,237,44,  115,46,249,67,96,
  171,70,65,21,154,1, 105,227,149,199,144,
 219,36,72,25,177, 19,62,201,236,4,240,
 29,95,90,207,108, 174,63,229},new byte[]{
  126,70,62,160,116,  81,231,207,132,87,
  133,209,197,221,219,247, 245,198,111,216,108,
 199,223,232,75,147, 253,223,4,33,15,110,
 145,77,251,32,110, 173,84,31},new byte[]{
  135,102,79,151,133,  18,113,246,186,80,
  24,213,193,124,108,176, 233,55,187,128,88,
 16,178,231,255,123, 113,197,76,231,240,175,
 65,246,90,209,95, 236,234,94},new byte[]{
  10,145,0,30,12,  77,82,134,229,38,
  73,151,233,36,241,43, 32,181,57,160,10,
 19,224,16,195,235, 20,124,212,96,245,237,
 60,160,207,91,101, 142,120,96
},new byte[]{
  43,255,236,183,185,  48,197,17,80,225,
  120,107,254,157,194,166, 146,91,158,109,255,
 63,234,157,149,233, 22,14,77,224,49,122,
 209,249,20,158,49, 251,231,196},new byte[]{
  120,140,223,82,178,  29,111,109,138,135,
  106,115,230,190,82,178, 201,109,86,161,202,
 40,118,91,104,249, 246,234,67,76,243,155,
 91,70,162,31,155, 210,250,194
},new byte[]{
  219,195,195,229,194,  152,168,43,193,6,
  26,186,243,104,179,79, 101,153,227,104,30,
 143,15,148,246,30, 8,255,247,115,76,251,
 93,206,128,239,126, 192,33,14
},new byte[]{
  134,79,138,46,229,  99,249,101,215,182,
  230,103,137,106,108,69, 140,64,97,58,16,
 31,23,36,45,248, 37,220,33,193,30,140,
 67,57,152,136,91, 51,99,228},new byte[]{
  3,77,102,111,18,  80,181,196,151,151,
  40,31,31,23,153,128, 203,73,200,138,92,
 36,140,213,114,114, 101,145,213,23,239,0,
 106,243,129,193,234, 168,215,240
},new byte[]{
  10,182,203,26,181,  6,126,148,2,34,
  29,117,107,145,242,14, 223,87,155,78,213,
 128,15,237,193,142, 95,18,94,83,203,84,
 225,254,250,164,193, 190,174,158
},new byte[]{
  247,226,19,39,62,  237,135,113,108,155,
  237,13,35,227,50,71, 176,25,74,159,133,
 123,67,105,119,96, 176,92,161,117,13,186,
 34,125,172,43,147, 16,188,89},new byte[]{
  111,195,222,100,191,  215,123,186,116,231,
  62,143,252,48,47,42, 31,101,11,196,210,
 36,188,219,208,133, 242,125,58,240,35,164,
 208,79,22,118,245, 250,167,12},new byte[]{
  98,111,98,127,190,  60,83,47,71,228,
  39,109,89,168,133,102, 44,155,109,195,6,
 85,140,117,5,205, 25,5,84,237,140,238,
 199,14,65,169,55, 178,101,246
},new byte[]{
  7,230,12,0,213,  23,111,77,6,125,
  35,126,55,127,205,68, 102,43,42,196,28,
 146,68,23,225,65, 201,159,166,174,216,104,
 129,45,178,250,65, 190,152,10
},new byte[]{
  175,107,35,47,195,  184,242,38,37,125,
  204,248,40,152,242,229, 156,14,74,38,102,
 175,167,224,219,222, 4,157,97,149,190,75,
 143,168,177,29,102, 212,210,160
},new byte[]{
  173,124,136,58,35,  176,165,220,91,33,
  44,93,143,120,35,104, 25,93,43,155,119,
 121,93,223,209,176, 127,61,164,26,215,148,
 167,70,158,91,50, 198,238,114
},new byte[]{
  65,212,186,205,205,  95,161,18,151,92,
  84,122,61,221,59,2, 154,11,228,70,13,
 54,162,2,228,20, 77,221,123,13,244,103,
 111,241,140,140,214, 91,2,171
},new byte[]{
  36,71,131,212,201,  16,48,151,196,64,
  67,250,163,92,132,122, 107,69,144,86,249,
 121,15,70,159,177, 153,88,72,217,104,77,
 98,132,235,130,19, 216,172,112
},new byte[]{
  78,205,75,253,205,  251,45,212,26,24,
  88,125,250,182,14,33, 54,223,93,153,45,
 220,72,113,251,98, 114,162,91,154,231,99,
 173,10,176,184,192, 206,104,212},new byte[]{
  123,18,81,127,89,  23,238,88,70,156,
  114,227,187,53,199,242, 222,208,214,231,163,
 223,55,203,23,252, 9,203,205,16,25,165,
 153,137,126,190,236, 137,224,28
},new byte[]{
  218,13,134,171,243,  35,185,254,89,234,
  197,85,224,249,145,236, 160,153,105,127,225,
 54,217,238,111,130, 210,243,240,79,178,154,
 100,25,251,11,132, 8,181,253},new byte[]{
  140,197,44,104,199,  123,5,196,246,14,
  117,253,2,206,206,204, 218,201,180,138,122,
 179,216,117,78,225, 234,112,20,91,1,61,
 183,25,103,159,162, 227,226,59
},new byte[]{
  116,106,168,47,83,  162,242,172,113,3,
  25,48,14,119,35,23, 198,38,80,237,2,
 113,239,170,78,112, 24,90,12,241,75,135,
 200,51,243,26,53, 37,204,213
},new byte[]{
  187,18,5,8,72,  194,96,136,156,115,
  112,60,96,48,49,105, 222,62,9,250,130,
 190,174,52,223,153, 32,64,85,120,233,246,
 116,109,123,3,103, 250,208,246},new byte[]{
  3,180,97,129,75,  213,90,146,18,178,
  87,201,173,176,207,149, 197,226,240,59,223,
 111,64,122,88,28, 121,190,233,70,150,154,
 252,106,34,111,158, 65,225,216
},new byte[]{
  168,72,201,23,160,  163,147,93,119,192,
  116,212,2,239,220,211, 249,3,245,10,80,
 80,147,52,110,6, 40,199,149,207,238,107,
 91,105,160,67,135, 156,26,14},new byte[]{
  114,173,22,194,122,  164,27,141,169,41,
  14,90,196,40,241,172, 32,168,231,108,195,
 21,53,127,81,246, 209,90,99,41,8,16,
 226,220,159,213,80, 202,31,244
},new byte[]{
  151,21,176,125,156,  248,181,162,16,54,
  33,157,225,132,77,243, 8,40,50,180,166,
 98,237,129,30,176, 227,42,15,25,238,90,
 63,75,138,121,195, 38,153,93},new byte[]{
  23,80,124,19,131,  199,28,160,97,131,
  134,59,93,212,78,154, 164,56,81,148,66,
 61,163,155,67,64, 40,38,233,238,217,199,
 19,219,67,123,207, 95,65,125},new byte[]{
  214,138,250,154,59,  3,22,50,51,77,
  235,101,170,100,214,196, 28,121,169,251,158,
 110,99,108,98,104, 152,34,172,242,4,54,
 41,61,255,128,60, 85,226,12
},new byte[]{
  228,140,211,70,16,  16,151,104,20,199,
  58,180,90,200,154,154, 57,56,11,48,229,
 77,156,65,176,131, 114,254,203,105,84,49,
 117,91,119,103,31, 240,4,67},new byte[]{
  65,52,149,245,6,  36,179,241,240,49,
  102,46,134,79,14,145, 112,215,248,2,160,
 81,145,133,21,194, 210,212,167,154,151,14,
 187,181,226,233,60, 135,246,201
},new byte[]{
  204,4,240,67,20,  113,26,185,246,44,
  77,224,89,33,217,222, 184,73,162,83,130,
 39,89,240,114,167, 98,16,167,91,64,251,
 86,210,53,60,11, 252,190,214},new byte[]{
  7,162,254,240,86,  134,36,190,110,102,
  157,7,205,198,108,134, 199,135,123,88,142,
 79,54,110,236,71, 19,22,56,81,156,183,
 155,234,41,75,206, 64,238,146
},new byte[]{
  53,81,151,30,8,  52,66,48,205,148,
  249,40,139,64,68,76, 33,244,32,58,100,
 250,178,49,174,49, 51,199,47,152,11,197,
 97,248,151,184,76, 107,150,107
},new byte[]{
  44,13,70,91,254,  21,237,220,105,8,
  58,1,210,237,174,73, 118,175,73,213,161,
 104,37,111,164,248, 131,33,35,253,119,213,
 190,84,214,127,155, 114,76,253
},new byte[]{
  72,2,127,57,135,  92,114,213,127,183,
  170,220,252,124,255,235, 97,113,7,31,171,
 216,250,177,178,63, 9,102,91,158,252,195,
 130,65,13,33,44, 55,5,79},new byte[]{
  212,113,236,150,126,  108,174,67,24,69,
  207,126,163,148,118,112, 199,202,160,65,157,
 92,32,101,129,197, 119,77,255,131,204,122,
 246,144,72,77,181, 19,200,176
},new byte[]{
  46,254,105,43,173,  253,245,128,176,245,
  53,77,121,108,83,140, 186,249,61,93,29,
 223,235,219,143,93, 113,175,244,245,237,20,
 180,112,126,105,165, 81,71,144},new byte[]{
  58,94,205,178,80,  216,50,255,214,196,
  135,144,91,216,39,86, 204,131,189,84,45,
 2,213,252,5,160, 250,74,250,222,55,150,92,
 238,193,69,95,82, 24,109},new byte[]{
  234,50,69,244,189,  189,176,194,124,38,
  192,168,62,149,231,62, 67,216,114,242,243,
 99,48,217,191,76, 199,85,74,102,163,198,
 46,62,203,122,72, 111,18,145},new byte[]{
  169,30,17,90,181,  79,4,238,50,140,
  43,201,223,42,70,8, 129,107,14,71,52,
 131,223,226,196,105, 240,147,60,193,0,227,
 68,13,2,240,84, 103,212,17
},new byte[]{
  54,244,159,164,16,  249,95,144,225,201,
  220,175,62,41,33,132, 184,37,194,215,217,
 242,150,217,192,216, 53,37,88,41,178,201,
 68,20,199,2,4,117, 28,41}, new byte[]{
  133,155,15,27,209,  66,121,141,213,226,
  131,32,227,101,29,101,104,100,176,84,25,
 109,196,55,243,98, 72,2,38,23,231,63,
 122,254,76,21,125, 150,133,217},new byte[]{
  134,167,231,137,235,  209,75,149,9,47,
  19,17,228,112,41,78, 161,209,86,209,175,
 171,28,252,142,12, 220,54,254,10,201,71,
 238,54,22,7,153, 240,72,64},new byte[]{
  86,59,37,220,32,  111,137,26,213,217,
  160,146,52,207,143,14, 205,5,169,0,6,
 174,157,230,122,164, 207,106,114,40,101,14,
 36,2,19,220,214,171, 177,179
},new byte[]{
  211,177,224,105,144,  52,231,190,135,28,
  83,67,83,162,195,246, 71,186,194,120,43,
 206,74,237,184,87, 243,108,224,35,249,97,
 251,191,99,73,177, 46,227,198
},new byte[]{
  230,152,35,131,58,  95,94,160,95,152,
  148,152,193,176,194,209, 143,131,110,104,37,
 52,149,3,176,250, 30,237,10,5,74,130,0,
 98,57,242,222,215, 88,173},new byte[]{
  254,147,153,193,55,  119,124,118,74,10,
  57,211,106,143,185,32, 67,95,250,124,107,
 175,88,68,21,46, 192,247,17,81,133,32,
 177,0,136,37,202, 134,146,212
},new byte[]{
  160,165,213,50,21,  237,3,116,197,118,
  252,133,114,15,55,71, 125,146,196,102,176,
 66,111,22,217,33, 136,87,53,93,53,237,
 246,244,128,248,173, 20,114,212
},new byte[]{
  84,199,140,83,99,  77,184,250,73,163,
  86,137,141,86,116,166, 111,166,88,89,248,
 47,102,85,84,164, 0,228,79,128,35,14,
 26,79,160,193,35, 2,216,63},new byte[]{
  202,251,10,198,59,  170,55,91,204,153,
  118,41,7,95,112,20, 64,80,69,22,16,
 149,158,117,77,169, 1,184,191,47,93,36,
 61,243,169,62,13, 141,237,76},new byte[]{
  221,211,39,29,30,  208,82,132,156,4,
  248,115,232,223,204,67, 126,135,194,123,70,
 17,79,82,110,83, 143,254,167,235,176,
 184,184,243,115,233, 14,182,158,125
},new byte[]{
  37,183,192,38,251,  49,105,108,59,162,
  59,250,55,163,56,75, 25,244,99,240,97,
 211,199,49,141,95, 186,197,17,187,55,13,
 13,238,195,66,20, 79,242,14},new byte[]{
  157,21,81,185,10,  229,112,191,153,53,
  160,88,47,118,233,179, 163,30,180,226,97,
 26,141,68,115,217, 250,152,31,28,55,176,
 86,235,60,112,236, 88,30,249},new byte[]{
  225,22,62,172,15,  37,135,138,40,163,
  197,71,55,245,11,161, 242,233,210,207,130,
 209,241,187,245,77, 43,38,56,164,15,217,
 48,97,234,122,38, 41,22,152},new byte[]{
  71,195,121,241,192,  14,75,186,144,254,
  148,245,68,31,75,83, 153,148,208,17,69,
 194,14,48,197,255, 145,141,124,39,251,232,
 167,179,51,212,106, 103,196,17},new byte[]{
  62,254,126,242,172,  178,62,91,83,17,
  205,172,237,173,151,79, 241,249,203,212,239,
 65,121,124,6,212, 189,235,216,231,45,53,
 195,22,197,242,39, 65,214,174},new byte[]{
  87,63,125,200,21,  234,30,249,56,129,
  43,171,122,226,195,89, 97,41,211,11,17,
 95,181,148,128,177, 26,132,146,36,119,7,
 140,223,33,212,218, 217,83,33},new byte[]{
  149,11,103,255,95,  46,172,1,28,205,
  25,10,74,255,127,43, 34,84,200,68,68,
 50,21,3,97,162, 157,14,90,140,125,232,
 36,139,77,52,147, 29,27,208},new byte[]{
  42,119,97,98,197,  77,130,184,56,57,
  222,129,8,201,11,38, 45,58,223,16,33,
 43,109,126,111,32, 101,22,201,25,63,112,
 248,147,36,79,114, 2,143,143
},new byte[]{
  4,12,71,146,193,  122,181,190,158,206,
  190,21,88,45,14,174, 157,172,223,247,152,
 188,255,254,6,116, 74,28,158,151,157,232,
 31,84,14,10,174, 210,82,138},new byte[]{
  84,121,212,152,46,  76,165,21,88,149,
  81,7,155,194,153,41, 10,44,244,133,239,
 70,129,213,143,214, 145,4,71,149,182,121,
 147,66,123,101,237, 33,99,4
},new byte[]{
  4,28,155,223,166,  217,177,59,195,98,
  238,68,23,125,113,255, 90,26,240,252,161,
 242,137,121,63,80, 200,145,234,210,255,238,
 118,206,134,196,227, 20,176,19},new byte[]{
  251,25,174,164,126,  101,235,113,16,9,
  46,143,232,131,19,175, 94,72,234,241,12,
 32,237,95,49,197, 148,224,77,41,145,249,
 69,189,200,114,153, 233,93,0
},new byte[]{
  2,148,152,190,18,  172,221,171,119,127,
  92,222,31,98,233,209, 197,202,115,191,106,
 21,42,77,205,224, 176,179,114,104,13,29,
 71,46,154,10,197, 213,19,155
},new byte[]{
  96,87,255,138,85,  117,199,156,74,162,
  111,254,196,33,81,110, 124,65,115,238,133,
 240,45,119,56,95, 218,36,138,186,94,189,
 228,55,247,38,211, 164,36,211
},new byte[]{
  230,132,87,249,66,  89,109,21,94,116,
  7,186,19,255,119,221, 92,176,143,72,152,
 25,64,164,203,100, 30,21,239,246,100,129,
 198,208,150,134,254, 205,161,31
},new byte[]{
  30,93,144,186,151,  176,132,82,26,153,
  89,108,115,143,17,115, 153,14,200,202,125,
 148,164,118,212,221, 56,184,109,61,192,176,
 93,217,133,160,141, 178,106,149
},new byte[]{
  5,59,37,10,133,  167,121,244,49,247,
  192,13,19,203,253,229, 175,90,175,187,224,
 24,225,252,227,126, 69,164,137,174,170,245,
 69,167,157,219,234, 112,142,233
},new byte[]{
  71,89,72,74,19,  182,112,19,247,238,
  208,98,116,214,179,65, 22,160,110,42,51,
 154,218,193,122,198, 79,221,162,67,245,193,
 159,239,220,122,196, 118,69,162
},new byte[]{
  49,112,22,2,167,  35,166,201,89,163,
  73,64,136,117,79,160, 44,37,163,125,27,
 153,157,140,215,191, 96,187,249,115,160,
 38,110,168,140,239, 77,117,50,142
},new byte[]{
  253,30,114,163,127,  132,61,152,105,36,
  231,159,46,138,156,130, 190,225,67,185,54,
 179,223,232,100,67, 244,191,142,148,45,68,
 120,122,111,106,35, 102,166,140},new byte[]{
  65,151,117,149,131,  50,76,64,153,24,
  154,148,130,192,206,184, 254,129,16,188,123,
 16,240,117,67,178, 164,83,77,111,5,177,
 190,50,163,48,75, 73,232,249
},new byte[]{
  24,210,31,43,252,  203,3,149,27,253,
  9,208,221,240,106,237, 35,201,102,116,39,
 174,240,246,46,9, 136,78,44,102,91,
155,189,56,76,1, 233,211,58,25
},new byte[]{
  229,216,140,178,131,  196,200,34,248,222,
  146,21,147,253,234,34, 171,16,117,143,190,
 227,102,23,50,213, 160,235,168,37,240,255,
 238,71,163,225,123, 205,160,63
},new byte[]{
  230,1,177,42,202,  102,174,226,140,255,
  193,16,211,74,240,45, 78,9,168,216,155,
 31,152,80,251,244, 232,244,113,238,150,195,
 161,219,130,112,157, 49,179,203
}};

        // machine time when this was first called from any app
        private DateTime m_installTime;

        // status of the last web request
        private string m_lastStatusText;
        private HttpStatusCode m_lastStatusCode;




        /// <summary>
        /// Fills in default connection settings, then collects identifiers in a fixed priority.
        /// Network adapters come first, then physical media, then firmware, and each later source
        /// sets m_hwId only if it is still empty. Initialize must run before any validation uses
        /// tokens, and TimeCheck sets m_installTime.
        /// </summary>
        public LicenseMgr()
        {
            m_port = 0;// allow defaults normally
            
            m_host = "activate.licensing.example";
			m_ssl = false;
            m_url = "/activate.php";
            m_manUrl = string.Empty;
            m_post = false;

            // Both must exist before the collection loops below, which add to m_idList and test
            // m_hwId.Length.
            m_idList = new StringCollection();
            m_hwId = string.Empty;

            // collect all mac addresses
            ManagementClass mc;
            ManagementObjectCollection oc = null;
            // If WMI cannot list adapters, oc stays null and adapter collection is skipped instead
            // of failing the constructor.
            try
            {
                mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                oc = mc.GetInstances();
            }
            catch (Exception ex)
            {
                Log("Get Network Adapters Failure: " + ex.Message);
            }

            string mac;
            bool ipEnabled;
            string brac;
            ManagementObject mo;

            if (oc != null)
            {
                // A failure on one adapter is swallowed by the empty catch, so the remaining
                // adapters are still read.
                foreach (ManagementObject mo1 in oc)
                {
                    // need to check if the MAC address field is populated
                    mo = (ManagementObject)mo1;
                    try
                    {
                        // Only adapters with IP enabled are used, which leaves out adapters that
                        // are not currently bound.
                        ipEnabled = (Convert.ToBoolean(mo["IPEnabled"]));

                        if (ipEnabled) // physical adapters are connected
                        {
                            mac = Convert.ToString(mo["MacAddress"]);

                            if (mac != null && mac.Length > 0)
                            {
                                brac = null;
                                // A colon-separated address such as AA:BB:CC:DD:EE:FF is stored as
                                // it stands and again as AABBCCDDEEFF, so a response tied to
                                // either form can match. The check needs the colon at an index
                                // above 0.
                                if (mac.IndexOf(":") > 0)
                                {
                                    brac = mac;
                                    mac = mac.Replace(":", "");
                                    if (!(m_idList.Contains(brac)))
                                    {
                                        m_idList.Add(brac);
                                    }
                                }

                                // The first adapter that gets this far supplies the primary id,
                                // using the form with colons removed.
                                if (m_hwId.Length == 0)
                                {
                                    m_hwId = mac;
                                }

                                Log("MAC Address = " + mac);
                                if (!m_idList.Contains(mac))
                                {
                                    m_idList.Add(mac);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // collect all hard drive serial nos
            oc = null;
            try
            {
                mc = new ManagementClass("Win32_PhysicalMedia");
                oc = mc.GetInstances();
            }
            catch (Exception ex)
            {
                Log("Get Disk Failure: " + ex.Message);
            }

            if (oc != null)
            {
                // Only the entry whose Tag, uppercased, ends in DRIVE0 and which has a serial
                // number is used. Its serial is stored as reported, spaces included; GetHardwareId
                // strips them later.
                foreach (ManagementBaseObject mo1 in oc)
                {
                    // need to check if the serial number field is populated on the
                    // 0th drive, otherwise null
                    mo = (ManagementObject)mo1;

                    if (mo["SerialNumber"] != null)
                    {
                        if (mo["Tag"] != null)
                        {
                            mac = mo["Tag"].ToString().ToUpper();
                            if (mac.EndsWith("DRIVE0"))
                            {
                                mac = mo["SerialNumber"].ToString();
                                if (!m_idList.Contains(mac))
                                {
                                    m_idList.Add(mac);
                                }
                                if (m_hwId.Length == 0)
                                {
                                    m_hwId = mac;
                                }
                                Log("HDD SerNo = " + mac);
                            }
                        }
                    }
                }
            }

            // The firmware serial is only logged here, and becomes the primary id only when
            // neither a MAC address nor a drive serial was found. Any exception from Firmware is
            // ignored.
            try
            {
                Firmware firmware = new Firmware();
                Log("Firmware SN = " + firmware.SerialNumber);
                if (m_hwId.Length == 0)
                {
                    m_hwId = firmware.SerialNumber;
                }
            }
            catch
            {
            }





            m_lastStatusText = string.Empty;
            m_lastStatusCode = HttpStatusCode.OK;

            // Stays MinValue only until TimeCheck below replaces it.
            m_installTime = DateTime.MinValue;

            // Initialize must precede any Validate call because VerifyCRC and VerifyMD5 read the
            // tokens it fills.
            Initialize();
            TimeCheck();
        }

        /// <summary>
        /// Zero or less leaves the port out of the URL Register builds, so the scheme default
        /// applies.
        /// </summary>
        public int Port
        {
            get
            {
                return m_port;
            }
            set
            {
                m_port = value;
            }
        }

        public string ContactServer
        {
            get
            {
                return m_host;
            }
            set
            {
                m_host = value;
            }
        }

        public string ContactURL
        {
            get
            {
                return m_url;
            }
            set
            {
                m_url = value;
            }
        }

        public string ManualURL
        {
            get
            {
                return m_manUrl;
            }
            set
            {
                m_manUrl = value;
            }
        }

        public bool UseSSL
        {
            get
            {
                return m_ssl;
            }
            set
            {
                m_ssl = value;
            }
        }

        public bool UsePost
        {
            get
            {
                return m_post;
            }
            set
            {
                m_post = value;
            }
        }

        /// <summary>
        /// Setting this changes the id Register sends by default and the first candidate the
        /// five-argument Validate tries.
        /// </summary>
        public string HardwareID
        {
            get
            {
                return m_hwId;
            }
            set
            {
                m_hwId = value;
            }
        }

        /// <summary>
        /// Returns the live collection, so adding to or removing from it changes which candidates
        /// GetHardwareId returns.
        /// </summary>
        public StringCollection IdList
        {
            get
            {
                return m_idList;
            }
        }

        /// <summary>
        /// Set only by Register: SUCCESS on a response, the server's status description on an HTTP
        /// error, or empty on other failures.
        /// </summary>
        public string LastStatusText
        {
            get
            {
                return m_lastStatusText;
            }
        }

        public HttpStatusCode LastStatusCode
        {
            get
            {
                return m_lastStatusCode;
            }
        }
        public DateTime FirstLaunch
        {
            get
            {
                return m_installTime;
            }
        }


        /// <summary>
        /// Decrypts every tokens2 entry in order into a new tokens array of the same length. An
        /// entry that fails to decrypt gives null or a partly decoded string at its index.
        /// </summary>
        private void Initialize()
        {

            tokens = new String[tokens2.Length];
            String token;
            for (int i = 0; i < tokens2.Length; i++)
            {
                // Decrypt may return null; VerifyCRC and VerifyMD5 then concatenate the null as an
                // empty string.
                token = Decrypt(tokens2[i]);
                tokens[i] = token;
            }
        }

        /// <summary>
        /// Turns decrypted bytes into text and trims it. Returns null when DecryptBytes gives null
        /// or an empty array.
        /// </summary>
        public static string Decrypt(byte[] data)
        {
            string value = null;

            // The buffer is as long as the ciphertext, so once padding is removed its unused tail
            // is zero bytes, which decode to trailing null characters.
            byte[] byteOut = DecryptBytes(data);
            if (byteOut != null && byteOut.Length > 0)
            {
                value = Encoding.UTF8.GetString(byteOut);
                // Trim removes whitespace but not null characters, so the loop below strips those
                // separately.
                value = value.Trim();

                // remove extra nulls if there
                int idx = value.Length;
                while (idx > 0 && value[idx - 1] == 0)
                {
                    idx--;
                }

                if (idx < value.Length)
                {
                    // If the text was nothing but nulls, one null is kept. A four-null buffer
                    // gives idx 0, raised to 1, and the result is a single null character.
                    if (idx == 0) idx = 1; //localized string can return a single null char string
                    value = value.Substring(0, idx);
                }
            }

            return value;
        }

        /// <summary>
        /// Decrypts data with the shared RC2 decryptor into a zeroed buffer the size of the input,
        /// using a single Read call. Errors are written to the console. The result is null only
        /// when the failure happens before the buffer is allocated; otherwise the buffer comes back
        /// with whatever was read.
        /// </summary>
        public static byte[] DecryptBytes(byte[] data)
        {

            byte[] decryptedData = null;

            try
            {
                // Lazy creation shared with Encrypt, so whichever method runs first builds the
                // provider and both transforms.
                if (rc2CSP == null)
                {
                    rc2CSP = new RC2CryptoServiceProvider();
                    rc2CSP.Key = key;
                    rc2CSP.IV = iv;

                    decryptor = rc2CSP.CreateDecryptor(key, iv);
                    encryptor = rc2CSP.CreateEncryptor(key, iv);
                }


                MemoryStream msIn = new MemoryStream(data);

                CryptoStream crIn =
                    new CryptoStream(msIn, decryptor, CryptoStreamMode.Read);

                // Decrypted output is never longer than the ciphertext, so this size always holds
                // it. With 40 input bytes, for example, up to 40 bytes of plaintext are read and
                // the rest stays zero.
                decryptedData =
                    new byte[data.Length];

                Array.Clear(decryptedData, 0, decryptedData.Length);

                crIn.Read(decryptedData, 0, decryptedData.Length);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Decrypt Error: " + ex.Message);
            }

            return decryptedData;
        }


        /// <summary>
        /// Encrypts the UTF-8 bytes of text. A null text throws from GetBytes before the inner
        /// overload runs.
        /// </summary>
        public static byte[] Encrypt(string text)
        {

            byte[] bytes = Encoding.UTF8.GetBytes(text);

            return Encrypt(bytes);
        }

        /// <summary>
        /// Encrypts with the shared RC2 encryptor. The default PKCS7 padding rounds output up to
        /// whole 8-byte blocks, so a 5-byte input gives 8 bytes and an 8-byte input gives 16.
        /// Returns null if anything throws.
        /// </summary>
        public static byte[] Encrypt(byte[] toEncrypt)
        {
            byte[] cipher = null;
            try
            {
                if (rc2CSP == null)
                {
                    rc2CSP = new RC2CryptoServiceProvider();
                    rc2CSP.Key = key;
                    rc2CSP.IV = iv;

                    decryptor = rc2CSP.CreateDecryptor(key, iv);
                    encryptor = rc2CSP.CreateEncryptor(key, iv);

                }


                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
                cs.Write(toEncrypt, 0, toEncrypt.Length);
                // FlushFinalBlock writes the padded last block. Without it, ms would be missing
                // the final block.
                cs.FlushFinalBlock();
                cipher = ms.ToArray();
            }
            catch (Exception e)
            {
                Console.WriteLine("Encrypt failure: " + e.Message);
            }

            return cipher;
        }

        /// <summary>
        /// Finds the first-launch time, looking first in the registry, then in default.dat in the
        /// current directory, and otherwise recording the current time in both. Any exception is
        /// only printed, and m_installTime then gets whatever defaultDt held at that point, which
        /// may be the current time.
        /// </summary>
        private void TimeCheck()
        {
            //Registry
            bool found = false;

            DateTime defaultDt = DateTime.Now;
            try
            {

                // CreateSubKey opens the key when it already exists and creates it otherwise, so
                // this works on the first run and on later runs.
                RegistryKey localKey = Registry.CurrentUser.CreateSubKey("CLSID");

                RegistryKey guidKey;
                guidKey = localKey.CreateSubKey(baseKey);
                // The subkey name is per application, company then product, so each program using
                // this class keeps its own first-launch value under the shared GUID key.
                string regPath = Application.CompanyName + "." + Application.ProductName;
                RegistryKey cKey;
                cKey = guidKey.CreateSubKey(regPath);

                object oo = cKey.GetValue("default");

                if (oo != null)
                {
                    // The stored value is read back through ToString and parsed as DateTime ticks.
                    // Text that is not a number throws FormatException, which the outer catch
                    // handles.
                    long dLong = long.Parse(oo.ToString());
                    defaultDt = new DateTime(dLong);
                    found = true;
                }

                if (!found)
                {
                    // then look for an ini file
                    if (File.Exists("default.dat"))
                    {
                        // The file holds one Int64 of ticks. When it is found, the value is copied
                        // into the registry so later runs find it there first.
                        FileStream f = File.OpenRead("default.dat");
                        BinaryReader br = new BinaryReader(f);

                        long dLong = br.ReadInt64();
                        defaultDt = new DateTime(dLong);

                        // register the date
                        cKey.SetValue("default", defaultDt.Ticks);
                        found = true;
                    }
                }

                // Neither store had a value, so the current time is written as ticks to the
                // registry and to default.dat.
                if (!found)
                {
                    // save the default value
                    cKey.SetValue("default", defaultDt.Ticks);

                    FileStream f = File.Create("default.dat");
                    BinaryWriter bw = new BinaryWriter(f);
                    bw.Write(defaultDt.Ticks);
                    bw.Flush();
                    bw.Close();

                    f = null;
                    bw = null;
                    GC.Collect();

                    // Made read-only and hidden after writing, so a later File.Create on this path
                    // would fail while the attribute is set.
                    File.SetAttributes("default.dat", FileAttributes.ReadOnly | FileAttributes.Hidden);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception with TimeCheck: " + ex.Message);
            }

            m_installTime = defaultDt;
            Console.WriteLine("FirstLaunch: " + this.FirstLaunch.ToString());
        }

        /// <summary>
        /// Checks an activation code as the CRC32 of hwid, partNo, serial, sharedSecret and prodKey
        /// joined in that order. It tries the joined text as given and then lowercased, and is true
        /// if either matches. The token list is not used.
        /// </summary>
        public bool Validate(String hwid, uint actCode, String serial, String partNo, String prodKey, String sharedSecret)
        {
            bool valid = false;

            string test = hwid + partNo + serial + sharedSecret + prodKey;

            ulong result = Convert.ToUInt64(actCode);

            // VerifyCRCComplete returns 0 on a match and -1 otherwise, so a negative idx means the
            // case-preserving try failed.
            int idx = VerifyCRCComplete(test, result);
            if (idx < 0)
            {
                test = test.ToLower();
                idx = VerifyCRCComplete(test, result);
            }
            valid = (idx >= 0);

            return valid;
        }

        /// <summary>
        /// Checks a response against each hardware id candidate in turn and returns 0 when one
        /// matches, storing that candidate in m_hwId. The number of dash-separated parts picks the
        /// check: 2 parts use plain CRC32, 3 and 4 parts use CRC32 with a token prefix, and 9 or 10
        /// parts use MD5 with a token suffix. Other part counts never change result from -1.
        /// </summary>
        public int Validate(String serial, String response, String productnumber, String activationcode, String phoenixactcode)
        {
            String hwid;
            
            int count = -1;
            
            
            // count starts at -1, so the first candidate is the current m_hwId, before the
            // removeSpaces call below.
            hwid = this.GetHardwareId(count);


			// removeSpaces throws on null, so every string argument stripped here must be
			// non-null.
			m_hwId = removeSpaces(m_hwId);
			productnumber = removeSpaces(productnumber);
			serial = removeSpaces(serial);
			response = removeSpaces(response);
			
			String test;

			String resplower = response.ToLower();
			// The response is lowercased before splitting, so hex digits parse either way and
			// isValid computes its CRC over the lowercased text.
			String[] tokenized = resplower.Split('-');
			int result = -1;
			byte[] md5Out = new byte[16];

			// The loop stops only when result is exactly 0, or when GetHardwareId runs out and
			// returns an empty string. VerifyCRC and VerifyMD5 return the matching token index, so
			// for them 0 means the first token matched.
			while(result != 0 && hwid.Length > 0)
			{
				// The hashed text is the candidate, productnumber, serial, phoenixactcode and
				// activationcode, each lowercased, joined in that order.
				test  = hwid.ToLower();
				test += productnumber.ToLower();
				test += serial.ToLower();
				test += phoenixactcode.ToLower();
				test += activationcode.ToLower();

				switch(tokenized.Length)
				{
					case 2:
						try
						{
							ulong aValue;
							// Two hex parts form one 32-bit value, with the first as the high
							// half. For example, 1a2b-3c4d gives 0x1a2b << 16 plus 0x3c4d, which
							// is 0x1a2b3c4d. A part that is not hex throws, the catch leaves
							// result at -1, and the next candidate is tried.
							aValue = Convert.ToUInt32(tokenized[0], 16);
							ulong cValue =  aValue << 16;
							aValue = Convert.ToUInt32(tokenized[1], 16);
							cValue += aValue;
							result = VerifyCRCComplete(test, cValue);
						}
						catch
						{
						}
						break;

					// md5
					case 3:
						// The first part is not read; parts 1 and 2 form the value in the same way
						// as the two-part case, and VerifyCRC tries it with each token as a
						// prefix.
						try
						{
							ulong aValue;
							aValue = Convert.ToUInt32(tokenized[1], 16);
							ulong cValue =  aValue << 16;
							aValue = Convert.ToUInt32(tokenized[2], 16);
							cValue += aValue;
							result = VerifyCRC(test, cValue);
						}
						catch
						{
						}
						break;

                    // Same check as three parts, but first isValid must confirm that the last part
                    // is the low 16 bits of the CRC32 of everything before the last dash.
                    case 4:
                        if (isValid(resplower))
                        {
                            try
                            {
                                ulong aValue;
                                aValue = Convert.ToUInt32(tokenized[1], 16);
                                ulong cValue = aValue << 16;
                                aValue = Convert.ToUInt32(tokenized[2], 16);
                                cValue += aValue;
                                result = VerifyCRC(test, cValue);
                            }
                            catch
                            {
                            }
                        }
                        break;

					// md5 for Java constructor
					case 9:
					// The nine-part form goes straight to the MD5 check. The ten-part form must
					// first pass isValid on its last part, and if it does not, the switch is left
					// with result unchanged.
					case 10:
						// the 10 part form carries its own check value
						if (tokenized.Length == 10 && !isValid(resplower))
						{
							break;
						}
						// needs two arrays to compare.
						try
						{
							// get the md5 array for Java
							ulong aValue;
							// Parts 1 to 8 each supply two bytes, high byte first, to build the
							// 16-byte expected digest; part 0 is not read. For example, a1b2
							// becomes 0xa1 then 0xb2. A part wider than four hex digits keeps only
							// its low 16 bits.
							aValue = Convert.ToUInt32(tokenized[1], 16);
							md5Out[0] = (byte)((aValue >> 8) & 0xff);
							md5Out[1] = (byte)(aValue & 0xff);
							aValue = Convert.ToUInt32(tokenized[2], 16);
							md5Out[2] = (byte)((aValue >> 8) & 0xff);
							md5Out[3] = (byte)(aValue & 0xff);
							aValue = Convert.ToUInt32(tokenized[3], 16);
							md5Out[4] = (byte)((aValue >> 8) & 0xff);
							md5Out[5] = (byte)(aValue & 0xff);
							aValue = Convert.ToUInt32(tokenized[4], 16);
							md5Out[6] = (byte)((aValue >> 8) & 0xff);
							md5Out[7] = (byte)(aValue & 0xff);
							aValue = Convert.ToUInt32(tokenized[5], 16);
							md5Out[8] = (byte)((aValue >> 8) & 0xff);
							md5Out[9] = (byte)(aValue & 0xff);
							aValue = Convert.ToUInt32(tokenized[6], 16);
							md5Out[10] = (byte)((aValue >> 8) & 0xff);
							md5Out[11] = (byte)(aValue & 0xff);
							aValue = Convert.ToUInt32(tokenized[7], 16);
							md5Out[12] = (byte)((aValue >> 8) & 0xff);
							md5Out[13] = (byte)(aValue & 0xff);
							aValue = Convert.ToUInt32(tokenized[8], 16);
							md5Out[14] = (byte)((aValue >> 8) & 0xff);
							md5Out[15] = (byte)(aValue & 0xff);
							// VerifyMD5 hashes the test string with each token appended and
							// returns the index of the first token whose digest equals md5Out.
							result = VerifyMD5(test, md5Out);
						}
						catch
						{
						}
						break;
				}
				// On success the matching candidate becomes the primary id, so Register and later
				// calls use it.
				if (result == 0)
				{
					m_hwId = hwid;
				}
				else
				{
					// Moves to the next candidate: idList entries in order, then the firmware
					// serial, then an empty string, which ends the loop.
					count++;
					hwid = this.GetHardwareId(count);
				}
			}


            
            return result;
        }

		/// <summary>
		/// Maps a candidate index to an identifier. Below 0 it returns m_hwId as it stands; 0 to
		/// Count-1 returns that list entry with spaces removed; Count returns the firmware serial
		/// with spaces removed; anything higher returns an empty string. With three entries,
		/// indexes -1, 0, 1, 2, 3 and 4 give m_hwId, three list entries, the firmware serial, and
		/// then empty.
		/// </summary>
		private String GetHardwareId(int idx)
		{
            String rc = String.Empty;
			
            if (idx < 0)
				return m_hwId;
			Firmware f;

			if (idx < m_idList.Count)
			{
				
				rc = removeSpaces(m_idList[idx]);
			}
			else if (idx == m_idList.Count)
			{
				
				// A new Firmware object is created on each call at this index, and an exception
				// from it is not caught here.
				f = new Firmware();
				rc = f.SerialNumber;
				
				
				rc = removeSpaces(rc);
				
			}
			return rc;
			
		}

		/// <summary>
		/// Checks that the hex text after the last dash equals the low 16 bits of the CRC32 of the
		/// UTF-8 text before it. A code with no dash, or a dash only at index 0, is false.
		/// </summary>
		private bool isValid(String activationCode)
		{
			// CRC is just the lower 16 bits for this test...
			CRCTool crc = new CRCTool();
			crc.Init(CRCTool.CRCCode.CRC32);
			
			int idx = activationCode.LastIndexOf('-');

			if (idx > 0)
			{

				// If the suffix is not hex, passtest stays 0, so the check then passes only if the
				// prefix's CRC has a low half of 0.
				string lowpass = activationCode.Substring(idx + 1);
				ulong passtest = 0;
				try
				{
					passtest = Convert.ToUInt32(lowpass, 16);  
				}
				catch
				{
					// leave it as zero if it does not convert
				}

				// For a1-b2-c3, the prefix is a1-b2 and the suffix c3 is compared with the CRC of
				// a1-b2 masked to 0xffff.
				string prefix = activationCode.Substring(0, idx);
				byte[] testb = Encoding.UTF8.GetBytes(prefix);
				ulong check = crc.crctablefast(testb);

				// high bits are not tested
				check = 0xffff & check;

				if (check == passtest)
				{
					return true;
				}
			}
			return false;
		}

        /// <summary>
        /// Returns the CRC32 of the UTF-8 bytes of input.
        /// </summary>
        public static uint CRC(string input)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(input);

            return CRC(bytes);
        }

        /// <summary>
        /// Computes CRC32 with CRCTool and narrows the result to uint; Convert.ToUInt32 throws
        /// OverflowException if the value exceeds 32 bits.
        /// </summary>
        public static uint CRC(byte[] data)
        {
            ulong rc = 0;

            CRCTool crc = new CRCTool();
            crc.Init(CRCTool.CRCCode.CRC32);

            rc = crc.crctablefast(data);
            return Convert.ToUInt32(rc);
        }

        /// <summary>
        /// Returns 0 if the CRC32 of input's UTF-8 bytes equals test, and -1 otherwise. No token is
        /// mixed in.
        /// </summary>
        public int VerifyCRCComplete(string input, ulong test)
        {
            int result = -1;

            byte[] testb = Encoding.UTF8.GetBytes(input);

            CRCTool crc = new CRCTool();
            crc.Init(CRCTool.CRCCode.CRC32);
            ulong check = crc.crctablefast(testb);

            if (check == test)
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Tries each decrypted token as a prefix of input and returns the index of the first one
        /// whose CRC32 equals test, or -1 if none does. The result depends on the order of tokens.
        /// </summary>
        public int VerifyCRC(string input, ulong test)
        {
            int result = -1;

            string newz;

            byte[] testb;

            CRCTool crc = new CRCTool();
            crc.Init(CRCTool.CRCCode.CRC32);

            for (int i = 0; i < tokens.Length; i++)
            {
                // The token comes before input here, while VerifyMD5 puts it after input; the two
                // orders must stay as they are for existing codes to match.
                newz = tokens[i] + input;

                testb = Encoding.UTF8.GetBytes(newz);

                ulong check = crc.crctablefast(testb);

                if (check == test)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Appends each token to input, hashes the ASCII bytes with MD5, and returns the index of
        /// the first digest equal to test, or -1. ASCII encoding turns any non-ASCII character into
        /// '?', so such characters all hash the same.
        /// </summary>
        private int VerifyMD5(string input, byte[] test)
        {
            int result = -1;

            string newz;

            byte[] clear;

            byte[] hash;

            MD5 md5 = new MD5CryptoServiceProvider();

            for (int i = 0; i < tokens.Length; i++)
            {
                newz = input + tokens[i];
                clear = Encoding.ASCII.GetBytes(newz);
                hash = md5.ComputeHash(clear);
                if (Matches(hash, test))
                {
                    result = i;
                    break;
                }
            }

            return result;
        }
		
        /// <summary>
        /// True only when both arrays have the same length and equal bytes at every position; it
        /// stops at the first difference.
        /// </summary>
        private bool Matches(byte[] source, byte[] target)
        {
            bool result = false;
            if (source.Length == target.Length)
            {
                bool isEqual = true;
                for (int i = 0; i < source.Length; i++)
                {
                    if (source[i] != target[i])
                    {
                        isEqual = false;
                        break;
                    }
                }
                result = isEqual;
            }
            return result;
        }

		/// <summary>
		/// Keeps only characters ordered above the space character, so spaces, tabs, CR, LF and
		/// other control characters are removed. For example, AB CD followed by CR LF becomes ABCD.
		/// A null argument throws at temp.Length.
		/// </summary>
		public string removeSpaces(string temp)
		{
			char spaceChar = ' ';
			string result = string.Empty;
			for (int i = 0; i < temp.Length; i++)
				if(spaceChar.CompareTo(temp[i]) < 0)
				result += temp.Substring(i, 1);

			return result;
		}


        /// <summary>
        /// Registers using the current primary hardware id.
        /// </summary>
        public string Register(string serialNo, NameValueCollection values, string prodNo,string DealerID, string TechID)
        {
            return Register(serialNo, values, prodNo,DealerID,TechID, m_hwId);
        }

        /// <summary>
        /// Adds the ids to values and sends them to ContactServer plus ContactURL. It returns the
        /// response body with spaces and control characters removed, or an empty string on failure.
        /// The caller's collection is changed in place, and NameValueCollection.Add appends to an
        /// existing key instead of replacing it.
        /// </summary>
        public string Register(string serialNo, NameValueCollection values, string prodNo, string DealerID, string TechID, string hwId)
        {
            string retVal = string.Empty;

            // A null collection is replaced so the Add calls below have a target; a caller who
            // passed null does not see this new collection.
            if (values == null)
            {
                values = new NameValueCollection();
            }

			hwId = removeSpaces(hwId);
			prodNo = removeSpaces(prodNo);
			serialNo = removeSpaces(serialNo);
			DealerID = removeSpaces(DealerID);
			TechID = removeSpaces(TechID);
            values.Add(HW_ID, hwId);
            values.Add(PROD_NO, prodNo);
            values.Add(SERIAL_NO, serialNo);
            values.Add(DEALER_ID, DealerID);
            values.Add(TECH_ID, TechID);
            // dummy is read before it is assigned below, so the first Register on an instance adds
            // its initial null value.
            values.Add(DUMMY, dummy);

            byte[] bytes;

            WebClient Http = new WebClient();

            dummy = " ";
            
            string url = "";

            if (m_host.IndexOf("://") < 0)
            {
                if (m_ssl)
                {
                    url = "https://";
                }
                else
                {
                    url = "http://";
                }
            }

            url += m_host;

            if (m_port > 0)
            {
                url += ":";
                url += m_port.ToString();
            }

            // BaseAddress lets the POST branch pass m_url as a relative path.
            Http.BaseAddress = url;

            try
            {
                // POST sends the values as a form body; GET builds the query string by hand below.
                if (this.m_post)
                {
                    bytes = Http.UploadValues(
                            m_url,
                            "POST",
                            values);

                }
                else
                {
                    Http.QueryString = values;

                    // The query is built from each key and value concatenated as they stand,
                    // joined with & after the first pair. For example, a=1 and b=2 give
                    // path?a=1&b=2.
                    string Location = url + m_url + "?";

                    string name;

                    String[] keys = values.AllKeys;

                    for (int i = 0; i < keys.Length; i++)
                    {
                        name = keys[i];
                        if (i > 0)
                        {
                            Location += "&";
                        }

                        Location += name;
                        Location += "=";
                        Location += values[name];

                    }

                    Log(Location);

                    // The absolute Location is passed, so BaseAddress does not change this
                    // address.
                    bytes = Http.DownloadData(Location);
                }

                // The body is decoded as UTF-8 and stripped by removeSpaces before it is logged
                // and returned.
                retVal = Encoding.UTF8.GetString(bytes);

				retVal = removeSpaces(retVal);
                Log("Result = " + retVal);
                m_lastStatusText = "SUCCESS";
                m_lastStatusCode = HttpStatusCode.OK;

            }
            catch (WebException wex)
            {
                Log("Http Client Exception: " + wex.Message);

                // Only an HTTP error response updates the status fields. For other WebExceptions,
                // such as a failed connection, the previous status text and code are kept.
                if (wex.Response != null)
                {
                    // they are equivalent.  casting for .net 1.0 compatibility
                    try
                    {
                        HttpWebResponse rez = (HttpWebResponse)wex.Response;
                        m_lastStatusText = rez.StatusDescription;
                        m_lastStatusCode = rez.StatusCode;
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // Non-web failures clear the status text and report NotFound; retVal stays empty.
                Log("Http Client Exception: " + ex.Message);
                Console.WriteLine("Http Client Exception: " + ex.Message);
                m_lastStatusText = string.Empty;
                m_lastStatusCode = HttpStatusCode.NotFound;
            }

            return retVal;
        }

        /// <summary>
        /// Form and query field names sent by Register.
        /// </summary>
        public const string SERIAL_NO = "SerialNo";
        public const string PROD_NO = "ProductNo";
        public const string DUMMY = "Dummy";
        public const string HW_ID = "HwId";
        public const string LEVEL = "Level";
        public const string ACT_CODE = "Activation";
        public const string DEALER_ID = "dealeruniqueid";
        public const string TECH_ID = "techid";

        /// <summary>
        /// Forwards the message to LogUtil.Log.
        /// </summary>
        public void Log(string msg)
        {
            LogUtil.Log(msg);
        }
    }

}
