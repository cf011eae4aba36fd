using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.IO;
using System.Security;
using TorvoTix.UdpEvent;
using System.Net;

namespace ElriNia
{
    /// <summary>
    /// Programming wrapper for XMLPro database retrieval
    /// </summary>
    public class XmlProWrapper
    {
        /// <summary>
        /// HTTP username to retrieve data
        /// </summary>
        const string RPUSER = "PBX_USER_PLACEHOLDER";
        /// <summary>
        /// HTTP user password to retrieve data
        /// </summary>
        const string RPPASS = "PBX_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// Indicate the HTTP user security is for digest (false) or basic (true)
        /// </summary>
        const bool BASIC_AUTH = false;
        /// <summary>
        /// Default port ID to use when connecting to an XMLPro web request.
        /// </summary>
        public const int DEFAULT_PORT = 80;
        /// <summary>
        /// Default function type for virtual extensions capable of operating as a meet-me bridge
        /// </summary>
        private const string VE_FUNCTION = "*03";

        #region Public Properties
        private string _server;
        /// <summary>
        /// Server name/IP to connect to to issue XMLPro requests.
        /// </summary>
        public string Server
        {
            get { return _server; }
            set { _server = value; }
        }
        private int _port;
        /// <summary>
        /// Port number to use when issuing a request outside of the default port (80)
        /// </summary>
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }
        private string _username;
        /// <summary>
        /// Username to use with HTTP authentication requests (when security is enabled)
        /// </summary>
        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }
        private string _password;
        /// <summary>
        /// Password to use with HTTP authentication requests (when security is enabled)
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        private string _format;
        /// <summary>
        /// Return format for requests
        /// </summary>
        public string Format
        {
            get { return _format; }
            set { _format = value; }
        }
        #endregion

        #region Lifetime Management
        /// <summary>
        /// Get a different wrapper instance that uses the specified <paramref name="pbx">PBX</paramref> and <paramref name="port">port</paramref>.
        /// </summary>
        /// <param name="pbx">IP address/hostname of a PBX to connect to.</param>
        /// <param name="port">port used by the PBX</param>
        /// <returns>an instance that uses this data, and the default account information.</returns>
        /// <remarks>Use in a multi-server environment where a single application might need to connect to more than one PBX</remarks>
        public static XmlProWrapper GetWrapper(string pbx, int port)
        {
            XmlProWrapper wrapper = null;
            if (DefaultWrapper != null)
            {
                if(DefaultWrapper.Server.Equals(pbx) && DefaultWrapper.Port == port)
                {
                    wrapper = DefaultWrapper;
                }
            }
            if (wrapper == null)
            {
                wrapper = new XmlProWrapper(pbx, port);
            }

            return wrapper;
        }

        internal static XmlProWrapper DefaultWrapper = null;

        public XmlProWrapper()
            : this(string.Empty, RPUSER, RPPASS, BASIC_AUTH)
        {
        }

        public XmlProWrapper(string pbx)
            : this(pbx, RPUSER, RPPASS, BASIC_AUTH)
        {
        }

        public XmlProWrapper(string pbx, int port)
            : this(pbx, port, RPUSER, RPPASS, BASIC_AUTH)
        {
        }

        /// <summary>
        /// Initializes a new instance of the XmlProWrapper class.
        /// </summary>
        /// <param name="server">PBX server name or IP address</param>
        /// <param name="user">username used for HTTP authentication</param>
        /// <param name="password">password used for HTTP authentication</param>
        public XmlProWrapper(string server, string user, string password)
            : this(server, user, password, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the XmlProWrapper class.
        /// </summary>
        /// <param name="server">PBX server name or IP address</param>
        /// <param name="user">username used for HTTP authentication</param>
        /// <param name="password">password used for HTTP authentication</param>
        /// <param name="basic">true indicates the security setting is for basic, else security setting is for digest HTTP authentication</param>
        public XmlProWrapper(string server, string user, string password, bool basic)
            : this(server, DEFAULT_PORT, user, password, basic)
        {
        }
        #endregion

        #region XmlPro Templates
        private string template = "<get format='{0}'><mb mb='{1}'></mb></get>";
        private string templateRow = "<get format='{0}'><mb mb='{1}'><i i='{2}'></i></mb></get>";
        private string templateCol = "<get format='{0}'><mb mb='{1}'><i><j j='0'><k k='{2}'></k></j></i></mb></get>";
        private string templateJ = "<get format='{0}'><mb mb='{1}'><i><j j='{2}'></j></i></mb></get>";
        private string templateFindRow = "<get format='{0}'><mb mb='{1}'><i><j><k k='{2}'>{3}</k></j></i></mb></get>";
        private string templateGetVal = "<get format='{0}'><mb mb='{1}'><i i='{2}'><j j='{3}'><k k='{4}'></k></j></i></mb></get>";
        private string templateList = "<list><mb mb='{0}'/></list>";
        private string templatePut = "<put><mb mb='{0}'>{1}</mb></put>";
        private string templatePutValue = "<put><mb mb='{0}'><i i='{1}'><j j='{2}'><k k='{3}'>{4}</k></j></i></mb></put>";

        private string GET_ANALOG = "<get format='2'><mb mb='100303'><i><k k='0'></k></i></mb></get>";
        private string GET_DIGIT_LEN = "<get><mb mb='1101'><i><j><k k='0'></k></j></i></mb></get>";
        #endregion

        #region Member Variables

        private Dictionary<string, UcExtDetails> extHash = new Dictionary<string, UcExtDetails>();
        private Dictionary<int, UcExtDetails> porthash = null;
        private List<UcUserInfo> m_userInfo = null;
        private List<UcUserSetting> m_userSettings = null;
        private Dictionary<int, UcUserSetting> m_userHash = new Dictionary<int, UcUserSetting>();
        private List<UcMultiRing> FindMeSettings = null;
        private Exception m_lastEx = null;

        private CredentialCache Credentials = null;
        private Uri Url = null;
        private string m_lastResponse;
        private bool isBasic = true;
        private string m_lastErrorNumber;
        private int maxPhones = 0;

        public XmlProWrapper(string server, int port, string user, string password, bool basic)
        {
            Server = server;
            Port = DEFAULT_PORT;
            if (port > 0) Port = port;
            Username = user;
            Password = password;
            Format = "2";
            isBasic = basic;

            if (DefaultWrapper == null)
            {
                DefaultWrapper = this;
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The last XML returned by the PBX
        /// </summary>
        public string LastResponse
        {
            get { return m_lastResponse; }
            set { m_lastResponse = value; }
        }

        /// <summary>
        /// Provides the last exception encountered when transmitting XmlPro requests
        /// </summary>
        public Exception LastError
        {
            get { return m_lastEx; }
        }

        /// <summary>
        /// The last error number from the last XML request.  Valid only after call to <see cref="HasError"/>
        /// </summary>
        public string LastErrorNumber
        {
            get { return m_lastErrorNumber; }
            set { m_lastErrorNumber = value; }
        }

        /// <summary>
        /// Combines error text and error response from the last XmlPro request
        /// </summary>
        public string LastErrorText
        {
            get
            {
                string result = LastResponse;
                if (m_lastEx != null) result = m_lastEx.Message;
                return result;
            }
        }

        /// <summary>
        /// List of all extension numbers returned by the XmlPro request on type 1102.
        /// </summary>
        /// <remarks>
        /// This list does not include all extension details and can be used to quickly retrieve a list of extensions.
        /// This property retrieves data from the Extensions cache if it is populated.
        /// </remarks>
        public List<UcExtDetails> Extensions
        {
            get
            {
                List<UcExtDetails> result = new List<UcExtDetails>();
                if (extHash.Count == 0)
                {
                    result = GetExtensions(true);
                }
                else
                {
                    foreach (UcExtDetails ext in extHash.Values)
                    {
                        result.Add(ext);
                    }
                }
                return result;
            }
        }

        public List<string> ExtensionNumbers
        {
            get
            {
                List<string> result = null;
                if (extHash.Count == 0)
                {
                    GetExtensions();
                }
                if (extHash.Count > 0)
                {
                    result = new List<string>();
                    foreach (string ext in extHash.Keys)
                    {
                        result.Add(ext);
                    }
                }
                else
                {
                    result = GetExtensionNumbers();
                }
                return result;
            }
        }

        /// <summary>
        /// List of contacts applicable only to the deskset user.
        /// </summary>
        /// <remarks>
        /// This list does not include all extension details and can be used to quickly retrieve a list of extensions.
        /// This property retrieves data from the list cache if it is populated.
        /// </remarks>
        public List<UcUserInfo> UserContacts
        {
            get
            {
                List<UcUserInfo> result = m_userInfo;
                if (m_userInfo == null || m_userInfo.Count == 0)
                {
                    result = GetUserInfo();
                }
                return result;
            }
        }

        /// <summary>
        /// Complete list of User Settings
        /// </summary>
        /// <remarks>
        /// These values are null until initialized with all the User Settings.  Populated when <see cref="GetUserSettings()"/> is called.
        /// </remarks>
        public List<UcUserSetting> UserSettings
        {
            get
            {
                List<UcUserSetting> result = m_userSettings;
                if (result == null || result.Count == 0)
                {
                    result = GetUserSettings();
                }
                return result;
            }
            set
            {
                if (value != null)
                {
                    m_userSettings = value;
                    m_userHash.Clear();
                    foreach (UcUserSetting user in m_userSettings)
                    {
                        if (m_userHash.ContainsKey(user.Index))
                        {
                            LogUtil.Log("XmlProWrapper.set_UserSettings: User at index {0} already exists", user.Index);
                        }
                        else
                        {
                            m_userHash.Add(user.Index, user);
                        }
                    }
                }
            }
        } 
        #endregion

        /// <summary>
        /// Creates a reader for a PBX response that does not resolve external resources
        /// </summary>
        /// <param name="xml">XML response text</param>
        /// <returns>reader positioned at the start of the response</returns>
        private static XmlTextReader CreateReader(string xml)
        {
            XmlTextReader reader = new XmlTextReader(new StringReader(xml));
            reader.XmlResolver = null;
            return reader;
        }

        /// <summary>
        /// Checks it the XML response indicates an error
        /// </summary>
        /// <param name="response">XML response. This should be the returned from <see cref="SendRequest(string)"/> or a related call to this wrapper class.</param>
        /// <returns>true indicates the response reports an error, else response appears successful or is empty</returns>
        internal bool HasError(string response)
        {
            bool result = false;
            XmlTextReader xr;
            string attr = string.Empty;

            try
            {
                LastErrorNumber = string.Empty;
                xr = CreateReader(response);
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        if (xr.Name.Equals("put"))
                        {
                            if (xr.ReadToDescendant("error"))
                            {
                                result = true;
                                attr = xr.GetAttribute("error");
                                if (!string.IsNullOrEmpty(attr))
                                {
                                    LastErrorNumber = attr;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// convert error response to List of ErrorDetails
        /// </summary>
        public List<XmlErrorDetails> GetLastErrorDetails()
        {
            List<XmlErrorDetails> result = null;
            if (!string.IsNullOrEmpty(LastResponse))
            {
                result = new List<XmlErrorDetails>();
                XmlTextReader xr;
                string attr = string.Empty;
                XmlErrors err;
                XmlErrorDetails details= null;

                try
                {
                    LastErrorNumber = string.Empty;
                    xr = CreateReader(LastResponse);

                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (xr.Name.Equals("error"))
                            {
                                attr = xr.GetAttribute("error");
                                if (!string.IsNullOrEmpty(attr))
                                {
                                    try
                                    {
                                        err = (XmlErrors)Enum.Parse(typeof(XmlErrors), attr);
                                        details = new XmlErrorDetails(err);
                                        result.Add(details);
                                    }
                                    catch 
                                    {
                                    }
                                }
                            }
                            else if (details != null)
                            {
                                int i;
                                string value;
                                if (xr.Name.Equals("i"))
                                {
                                    value = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        if (int.TryParse(value, out i))
                                        {
                                            details.I = i;
                                        }
                                    }
                                }
                                else if (xr.Name.Equals("j"))
                                {
                                    value = xr.GetAttribute("j");
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        if (int.TryParse(value, out i))
                                        {
                                            details.J = i;
                                        }
                                    }
                                }
                                else if (xr.Name.Equals("k"))
                                {
                                    value = xr.GetAttribute("k");
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        if (int.TryParse(value, out i))
                                        {
                                            details.K = i;
                                        }
                                    }
                                }
                            }
                        }
                        else if (xr.NodeType == XmlNodeType.EndElement)
                        {
                            if (xr.Name.Equals("error"))
                            {
                                details = null;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Provides XmlPro web request transporation
        /// </summary>
        /// <param name="cmd">command to transmit</param>
        /// <returns>XML response provided by the PBX.</returns>
        /// <remarks>
        /// This class can be used by programmers if they have knowledge of XmlPro commands and type numbers not covered in this API.
        /// </remarks>
        internal string SendRequest(string cmd)
        {
            string returnVal = string.Empty;

            if (Url == null)
            {
                Credentials = new CredentialCache();
                if (isBasic)
                {
                    if (DEFAULT_PORT == Port || Port == 0) Url = new Uri("http://" + Server + "/dbms.xml");
                    else Url = new Uri(string.Format("http://{0}:{1}/dbms.xml", Server, Port));
                    Credentials.Add(new Uri(Url.GetLeftPart(UriPartial.Authority)), "Basic", new NetworkCredential(Username, Password));
                }
                else
                {
                    if (DEFAULT_PORT == Port || Port == 0) Url = new Uri("http://" + Server + "/app.xml");
                    else Url = new Uri(string.Format("http://{0}:{1}/app.xml", Server, Port));
                    Credentials.Add(new Uri(Url.GetLeftPart(UriPartial.Authority)), "Digest", new NetworkCredential(Username, Password));
                }

                LogUtil.Log("XmlProWrapper URL = {0}", Url);
            }

            WebRequest myReq = WebRequest.Create(Url);
            WebResponse resp = null;
            StreamWriter sw;
            StreamReader sr;
            try
            {
                myReq.Credentials = Credentials;
                myReq.Method = "POST";

                sw = new StreamWriter(myReq.GetRequestStream());
                sw.Write(cmd);
                sw.Flush();
                sw.Close();

                resp = myReq.GetResponse();
                sr = new StreamReader(resp.GetResponseStream());
                returnVal = sr.ReadToEnd();
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
                LogUtil.Log("XmlPro.SendRequest Error: {0}", ex.Message);
                // see if there is any returned content (most likely text/html w/ error msg)
                try
                {
                    resp = ((WebException)ex).Response;
                }
                catch { }
            }
            if (resp != null && string.IsNullOrEmpty(returnVal))
            {
                for (int i = 0; i < resp.Headers.Keys.Count; i++)
                {
                    Console.WriteLine("{0} = {1}", resp.Headers.Keys[i], resp.Headers[resp.Headers.Keys[i]]);
                }
                if (resp.ContentLength > 0)
                {
                    try
                    {
                        sr = new StreamReader(resp.GetResponseStream());
                        string output = sr.ReadToEnd();
                        LogUtil.Log("XmlPro.SendRequest: Failed Request content = {0}", output);
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Log("XmlPro.SendRequest: Failed Request unable to read content: {0}", ex.Message);
                    }
                }
            }
            if (resp != null) resp.Close();
            return returnVal;
        }

        /// <summary>
        /// Public wrapper method to issue XmlPro commands to the PBX
        /// </summary>
        /// <param name="cmd">XmlPro command to issue</param>
        /// <returns>XML response from the PBX</returns>
        public string RetrieveData(string cmd)
        {
            return SendRequest(cmd);
        }

        #region Find, Get, Put Wrapper Methods

        public string FindRow(string mb, string data)
        {
            return FindRow(mb, 0, data);
        }

        public string FindRow(string mb, int col, string data)
        {
            string returnVal = null;

            try
            {
                string cmd;
                cmd = string.Format(templateFindRow, Format, mb, col, SecurityElement.Escape(data));
                returnVal = SendRequest(cmd);
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            LastResponse = returnVal;
            return returnVal;
        }

        public string GetData(string mb)
        {
            string returnVal = null;
            try
            {
                string cmd = string.Format(template, Format, mb);
                returnVal = SendRequest(cmd);
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            LastResponse = returnVal;
            return returnVal;
        }

        public string GetRowData(string mb, int rowIndex)
        {
            string returnVal = null;
            try
            {
                string cmd = string.Format(templateRow, Format, mb, rowIndex);
                returnVal = SendRequest(cmd);
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            LastResponse = returnVal;
            return returnVal;
        }

        public string GetColumnData(string mb, int column)
        {
            string returnVal = null;
            try
            {
                string cmd = string.Format(templateCol, Format, mb, column);
                returnVal = SendRequest(cmd);
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            LastResponse = returnVal;
            return returnVal;
        }

        public string GetJData(string mb, int j)
        {
            string returnVal = null;
            try
            {
                string cmd = string.Format(templateJ, Format, mb, j);
                returnVal = SendRequest(cmd);
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return returnVal;
        }

        public string GetValue(string mb, int i, int j, int k)
        {
            string returnVal = null;

            try
            {
                string cmd = string.Format(templateGetVal, Format, mb, i, j, k);
                string result = SendRequest(cmd);
                if (!string.IsNullOrEmpty(result))
                {
                    XmlTextReader xr = CreateReader(result);
                    bool isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                returnVal = string.Empty;
                            }
                        }
                        else if (isPut && xr.NodeType == XmlNodeType.Text)
                        {
                            returnVal = xr.Value;
                            break;
                        }
                    }
                }
                LastResponse = result;
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return returnVal;
        }

        public string PutData(string mb, string data)
        {
            string returnVal = null;
            try
            {
                string cmd = string.Format(templatePut, mb, data);
                returnVal = SendRequest(cmd);
            }
            catch (Exception ex)
            {
                Console.WriteLine("WebRequest Error: {0}", ex.Message);
            }
            LastResponse = returnVal;
            return returnVal;
        }

        public string PutValue(string mb, int i, int j, int k, string data)
        {
            string returnVal = null;
            string cmd = string.Format(templatePutValue, mb, i, j, k, SecurityElement.Escape(data));
            returnVal = SendRequest(cmd);
            LastResponse = returnVal;
            return returnVal;
        }

        #endregion

        #region Monolithic Extension Data Retrieval
        /// <summary>
        /// Get all the Extensions on the PBX (physical and virtual)
        /// </summary>
        /// <returns>A list of extensions with details</returns>
        public List<string> GetExtensionNumbers()
        {
            List<string> resultList = new List<string>();
            try
            {
                string mb = "1102";
                string result = GetData(mb);
                string title;
                string index;
                bool isPut;
                int port;
                int max = 0;
                if (!string.IsNullOrEmpty(result))
                {
                    XmlTextReader xr = CreateReader(result);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    index = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(index))
                                    {
                                        if (int.TryParse(index, out port))
                                        {
                                            title = xr.ReadString();
                                            if (!string.IsNullOrEmpty(title))
                                            {
                                                resultList.Add(title);
                                            }
                                            if (max < port) { max = port; }
                                            max++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (max > 0) maxPhones = max;
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return resultList;
        }

        /// <summary>
        /// Get all the Extensions on the PBX (physical and virtual)
        /// </summary>
        /// <returns>A list of extensions with details</returns>
        public List<UcExtDetails> GetExtensions()
        {
            return GetExtensions(false);
        }

        /// <summary>
        /// Get all the Extensions on the PBX (physical and virtual)
        /// </summary>
        /// <returns>A list of extensions with details</returns>
        /// <param name="checkMobile">Test the PBX for assigned Mobile Extensions</param>
        public List<UcExtDetails> GetExtensions(bool checkMobile)
        {
            List<UcExtDetails> resultList = new List<UcExtDetails>();
            porthash = new Dictionary<int, UcExtDetails>();
            extHash = new Dictionary<string, UcExtDetails>();
            string mb = "1102";
            string result = GetData(mb);
            List<int> analogPorts = GetAnalogPorts();
            try
            {
                LogUtil.Log("XmlPro.GetExtensions");
                string title;
                string index;
                bool isPut;
                int port;
                UcExtDetails ext;
                int max = 0;

                if (!string.IsNullOrEmpty(result))
                {
                    XmlTextReader xr = CreateReader(result);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    index = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(index))
                                    {
                                        if (int.TryParse(index, out port))
                                        {
                                            title = xr.ReadString();
                                            if (!string.IsNullOrEmpty(title))
                                            {
                                                ext = new UcExtDetails(port, title);
                                                resultList.Add(ext);
                                                if (extHash.ContainsKey(title))
                                                {
                                                    LogUtil.Log("XmlPro.GetExtensions[1102]: Duplicate DN for {0} with {1}", ext.ToString(), extHash[title].ToString());
                                                }
                                                else
                                                {
                                                    extHash.Add(title, ext);
                                                }
                                                if (porthash.ContainsKey(port))
                                                {
                                                    LogUtil.Log("XmlPro.GetExtensions[1102]: Duplicate port for {0} with {1}", ext.ToString(), porthash[port].ToString());
                                                }
                                                else
                                                {
                                                    porthash.Add(port, ext);
                                                    if (analogPorts != null) ext.IsAnalog = analogPorts.IndexOf(port) >= 0;
                                                }
                                            }
                                            if (max < port) { max = port; }
                                            max++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (max > 0) maxPhones = max;
                }

                mb = "1104";
                result = GetData(mb);
                if (!string.IsNullOrEmpty(result))
                {
                    XmlTextReader xr = CreateReader(result);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    index = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(index))
                                    {
                                        if (int.TryParse(index, out port))
                                        {
                                            title = xr.ReadString();
                                            if (!string.IsNullOrEmpty(title))
                                            {
                                                port += max;
                                                ext = new UcExtDetails(port, title);
                                                ext.IsVirtual = true;
                                                resultList.Add(ext);
                                                if (!extHash.ContainsKey(title))
                                                {
                                                    extHash.Add(title, ext);
                                                }
                                                if (porthash.ContainsKey(port))
                                                {
                                                    LogUtil.Log("XmlPro.GetExtensions[1104]: Duplicate port for {0} with {1}", ext.ToString(), porthash[port].ToString());
                                                }
                                                else
                                                {
                                                    porthash.Add(port, ext);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                mb = "1501";
                result = GetColumnData(mb, 0);
                if (!string.IsNullOrEmpty(result))
                {
                    XmlTextReader xr = CreateReader(result);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    index = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(index))
                                    {
                                        if (int.TryParse(index, out port))
                                        {
                                            index = xr.ReadString();
                                            if (!string.IsNullOrEmpty(index))
                                            {
                                                if (porthash.ContainsKey(port))
                                                {
                                                    ext = porthash[port];
                                                    ext.Name = index.Trim();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (checkMobile)
                {
                    GetMobileExtensions();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("XmlPro.GetExtensions Eror: {0}", ex.Message);
                m_lastEx = ex;
            }
            LogUtil.Log("XmlPro.GetExtensions: total ext count = {0}", resultList.Count);
            return resultList;
        }

        public List<UcExtDetails> GetMobileExtensions()
        {
            List<UcExtDetails> result = new List<UcExtDetails>();
            LogUtil.Log("XmlPro.GetMobileExtensions");

            if (porthash == null)
            {
                GetExtensions();
            }

            try
            {
                string mb = "1522";
                string resp = GetColumnData(mb, 0);
                UcExtDetails ext = null;

                if (!string.IsNullOrEmpty(resp))
                {
                    int i;
                    int port;
                    string val;
                    XmlTextReader xr = CreateReader(resp);
                    bool isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    ext = null;
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out port))
                                        {
                                            // if configured, the extension will be in the porthash
                                            if (porthash.ContainsKey(port))
                                            {
                                                ext = porthash[port];
                                                val = xr.ReadString();
                                                if (val != null)
                                                {
                                                    if (int.TryParse(val, out i))
                                                    {
                                                        if (i > 0)
                                                        {
                                                            ext.IsMobile = true;
                                                            ext.SpeedDial = i;
                                                            result.Add(ext);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("GeMobileExtensions Error: {0}", ex.Message);
            }
            return result;
        }

        public bool PutMobileExtension(UcExtDetails ext)
        {
            bool success = false;
            string response = PutValue("1522", ext.Index, 0, 0, ext.SpeedDial.ToString());
            if (!string.IsNullOrEmpty(response)) success = !HasError(response);
            return success;
        }

        /// <summary>
        /// Retrieves details for the indicated extension
        /// </summary>
        /// <param name="ext">extension to retrieve details</param>
        /// <returns>details for the indicated extension</returns>
        public UcExtDetails GetExtension(string ext)
        {
            UcExtDetails result = null;
            if (extHash == null || extHash.Count == 0)
            {
                LogUtil.Log("XmlPro.GetExtension: Retrieve all extensions");
                GetExtensions(true);
            }
            if (extHash != null)
            {
                if (extHash.ContainsKey(ext))
                {
                    result = extHash[ext];
                }
            }
            return result;
        }
        #endregion

        #region Service Setting Retrieval & Updates

        /// <summary>
        /// Change the DN for the represented extension
        /// </summary>
        /// <param name="details">represented extension</param>
        /// <returns>true if successful</returns>
        public bool UpdateExtNumber(UcExtDetails details)
        {
            bool success = false;
            int index = details.Index;
            string tbl = "1102";
            if (index >= maxPhones)
            {
                index -= maxPhones;
                tbl = "1104";
            }
            string build = string.Format("<i i='{0}'>{1}</i>", index, SecurityElement.Escape(details.Number));
            string response = PutData(tbl, build);
            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }

        /// <summary>
        /// Change the first character of the DSS label for the represented extension
        /// </summary>
        /// <param name="details">represented extension</param>
        /// <returns>true if successful</returns>
        public bool UpdateExtName(UcExtDetails details)
        {
            bool success = false;

            string build = string.Format("<i i='{0}'><k k='0'>{1}</k></i>", details.Index, SecurityElement.Escape(details.Name));
            string response = PutData("1501", build);

            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }

        public List<int> GetAnalogPorts()
        {
            List<int> result = null;

            int j;
            string val;
            bool isPut;

            string resp = RetrieveData(GET_ANALOG);
            if (!string.IsNullOrEmpty(resp))
            {
                XmlTextReader xr = CreateReader(resp);
                isPut = false;
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        if (string.Compare(xr.Name, "put", true) == 0)
                        {
                            isPut = true;
                            result = new List<int>();
                        }
                        else if (isPut)
                        {
                            if (string.Compare(xr.Name, "j", true) == 0)
                            {
                                val = xr.ReadString();
                                if (!string.IsNullOrEmpty(val))
                                {
                                    if(int.TryParse(val, out j))
                                    {
                                        if(j>0)
                                        {
                                            j--;
                                            result.Add(j);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
        #endregion

        #region CFA Buttons and VirtualRing

        public List<UcButtonDef> GetButtonDefinitions(string ext)
        {
            List<UcButtonDef> result = new List<UcButtonDef>();
            int port = -1;
            UcExtDetails details = null;
            UcButtonDef def = null;

            if (extHash.ContainsKey(ext))
            {
                details = extHash[ext];
                port = details.Index;
            }
            else
            {
                details = GetExtension(ext);
            }
            if (details != null)
            {
                port = details.Index;
            }

            if (port >= 0)
            {
                try
                {
                    if (extHash.ContainsKey(ext))
                    {
                        details = extHash[ext];
                        port = details.Index;
                    }
                    else
                    {
                        details = GetExtension(ext);
                    }
                    if (details != null)
                    {
                        port = details.Index;
                    }

                    if (port >= 0)
                    {
                        string cmdGetButtons = string.Format(
                            "<get format='2'><mb mb='1507'><i i='{0}'></i></mb><mb mb='1509'><i i='{0}'></i></mb><mb mb='1511'><i i='{0}'></i></mb><mb mb='1520'><i i='{0}'></i></mb></get>", port);
                        string response = RetrieveData(cmdGetButtons);
                        string index;

                        if (!string.IsNullOrEmpty(response))
                        {
                            XmlTextReader xr = CreateReader(response);
                            bool isPut = false;
                            while (xr.Read())
                            {
                                if (xr.NodeType == XmlNodeType.Element)
                                {
                                    if (string.Compare(xr.Name, "put", true) == 0)
                                    {
                                        isPut = true;
                                    }
                                    else if (isPut)
                                    {
                                        if (string.Compare(xr.Name, "mb", true) == 0)
                                        {
                                            index = xr.GetAttribute("mb");
                                            switch (index)
                                            {
                                                case "1507":
                                                    ParseButtonDefintions(result, xr);
                                                    break;
                                                case "1509":
                                                    ParseVirtualRinging(result, xr);
                                                    break;
                                                case "1511":
                                                    ParseDelayRinging(result, xr);
                                                    break;
                                                case "1520":
                                                    ParseButtonLabels(result, xr);
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_lastEx = ex;
                }
            }
            return result;
        }

        public bool PutButtonDefinitions(string ext, List<UcButtonDef> buttons)
        {
            bool result = false;
            bool hasVirtual = false;
            int port = GetExtensionPort(ext);
            StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat("<i i='{0}'>\r\n", port);
            foreach (UcButtonDef button in buttons)
            {
                sb.AppendFormat("   {0}\r\n", button.ToXml());
                if (button.IsVEKey) hasVirtual = true;
            }
            sb.AppendFormat("</i>\r\n");
            string response = PutData("1507", sb.ToString());
            LogUtil.Log("XmlPro.PutButtonDefintions({0}): Buttons count {1}", ext, buttons.Count);
            if (!string.IsNullOrEmpty(response))
            {
                result = !HasError(response);
                if (result)
                {
                    if (hasVirtual)
                    {
                        LogUtil.Log("PutButtonDefinitions({0}): Update VE key ring assignment", ext);
                        PutVirtualRinging(port, buttons);
                        PutDelayRinging(port, buttons);
                    }
                    else
                    {
                        LogUtil.Log("PutButtonDefinitions({0}): No VE keys found", ext);
                    }
                }
            }
            return result;
        }

        public bool PutButtonLabels(string ext, List<UcButtonDef> buttons)
        {
            bool result = false;
            string val;
            int port = GetExtensionPort(ext);
            StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat("<i i='{0}'>", port);
            foreach (UcButtonDef button in buttons)
            {
                if (string.IsNullOrEmpty(button.Label)) val = string.Empty;
                else val = button.Label;
                sb.AppendFormat("<j j='{0}'><k k='0'>{1}</k></j>", button.ButtonNo, SecurityElement.Escape(button.Label));
            }
            sb.AppendFormat("</i>");
            string response = PutData("1520", sb.ToString());
            LogUtil.Log("XmlPro.PutButtonLabels({0}): Buttons count {1}", ext, buttons.Count);
            if (!string.IsNullOrEmpty(response))
            {
                result = !HasError(response);
            }
            return result;
        }

        public List<UcButtonDef> GetButtonLabels(UcExtDetails details, List<UcButtonDef> buttons)
        {
            int port = -1;
            UcButtonDef button = null;
            if (details != null)
            {
                port = details.Index;
            }

            if (port >= 0)
            {
                string response = GetRowData("1520", port);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    bool isPut = false;
                    int j = -1;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                string temp;
                                if (string.Compare(xr.Name, "j", true) == 0)
                                {
                                    temp = xr.GetAttribute("j");
                                    if (!string.IsNullOrEmpty(temp))
                                    {
                                        if (int.TryParse(temp, out j))
                                        {
                                            for (int i = 0; i < buttons.Count; i++)
                                            {
                                                if (buttons[i].ButtonNo == j)
                                                {
                                                    button = buttons[i];
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0 && button != null)
                                {
                                    temp = xr.GetAttribute("k");
                                    if (!string.IsNullOrEmpty(temp))
                                    {
                                        if (temp.Equals("0"))
                                        {
                                            temp = xr.ReadString();
                                            if (!string.IsNullOrEmpty(temp))
                                            {
                                                button.Label = temp;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return buttons;
        }

        public List<UcButtonDef> GetRingingVirtuals(string ext)
        {
            List<UcButtonDef> resultList = null;
            List<UcButtonDef> btns = GetButtonDefinitions(ext);
            UcButtonDef btn = null;

            if (btns != null)
            {
                int port = -1;
                UcExtDetails details = null;
                if (extHash.ContainsKey(ext))
                {
                    details = extHash[ext];
                    port = details.Index;
                }
                if (port < 0)
                {
                    port = GetExtensionPort(ext);
                }

                if (port >= 0)
                {
                    string cmd = string.Format("<?xml version='1.0' encoding='UTF-8'?><get><mb mb='1509'><i i='{0}'><k k='0'>1</k></i></mb></get>",
                        port);
                    string response = RetrieveData(cmd);
                    if (!string.IsNullOrEmpty(response))
                    {
                        XmlTextReader xr = CreateReader(response);
                        bool isPut = false;
                        int j = -1;
                        int n;
                        string val = string.Empty;
                        string data = string.Empty;

                        while (xr.Read())
                        {
                            if (xr.NodeType == XmlNodeType.Element)
                            {
                                if (string.Compare(xr.Name, "put", true) == 0)
                                {
                                    isPut = true;
                                    resultList = new List<UcButtonDef>();
                                }
                                else if (isPut)
                                {
                                    if (string.Compare(xr.Name, "j", true) == 0)
                                    {
                                        string x = xr.GetAttribute("j");
                                        if (!string.IsNullOrEmpty(x))
                                        {
                                            if (!int.TryParse(x, out j))
                                            {
                                                j = -1;
                                            }
                                            else
                                            {
                                                x = xr.GetAttribute("n");
                                                n = 1;
                                                if (!string.IsNullOrEmpty(x))
                                                {
                                                    int.TryParse(x, out n);
                                                }
                                                while (n > 0)
                                                {
                                                    for (int i = 0; i < btns.Count; i++)
                                                    {
                                                        if (btns[i].ButtonNo == j)
                                                        {
                                                            btn = btns[i];
                                                            if (string.Compare(btn.Function, VE_FUNCTION, true) == 0)
                                                            {
                                                                if (resultList == null)
                                                                {
                                                                    resultList = new List<UcButtonDef>();
                                                                }
                                                                resultList.Add(btn);
                                                            }
                                                            break;
                                                        }
                                                    }
                                                    n--;
                                                    j++;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return resultList;
        }

        public bool GetVirtualRinging(UcExtDetails ext, List<UcButtonDef> buttons)
        {
            int port = ext.Index;
            bool result = false;

            try
            {
                UcButtonDef btn = null;

                string response = GetRowData("1509", port);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    bool isPut = false;
                    int j = -1;
                    int k;
                    string val = string.Empty;
                    string data = string.Empty;

                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                string ret;
                                if (string.Compare(xr.Name, "j", true) == 0)
                                {
                                    btn = null;
                                    ret = xr.GetAttribute("j");
                                    if (!string.IsNullOrEmpty(ret))
                                    {
                                        if (!int.TryParse(ret, out j))
                                        {
                                            j = -1;
                                        }
                                    }
                                    else
                                    {
                                        j++;
                                    }
                                    if (j >= 0 && j < buttons.Count)
                                    {
                                        btn = buttons[j];
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0 && btn != null)
                                {
                                    ret = xr.GetAttribute("k");
                                    if (!string.IsNullOrEmpty(ret))
                                    {
                                        if (int.TryParse(ret, out k))
                                        {
                                            if (k >= 0 && k < 8)
                                            {
                                                ret = xr.ReadString();
                                                if (!string.IsNullOrEmpty(ret))
                                                {
                                                    btn.VERing[k] = ret.Equals("1");
                                                    result = true;
                                                }
                                                else
                                                {
                                                    btn.VERing[k] = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool PutVirtualRinging(int port, List<UcButtonDef> buttons)
        {
            bool success = false;

            StringBuilder sb = new StringBuilder();
            string ext = port.ToString();
            if (porthash != null)
            {
                if (porthash.ContainsKey(port))
                {
                    ext = porthash[port].Number;
                }
            }
            foreach (UcButtonDef button in buttons)
            {
                if (button.IsVEKey)
                {
                    if (sb.Length == 0)
                    {
                        sb.AppendFormat("<i i='{0}'>", port);
                    }
                    sb.AppendFormat("<j j='{0}'>", button.ButtonNo);
                    LogUtil.Log("PutVirtualRinging({0}): Update ringing for {1}", ext, button);
                    for (int i = 0; i < button.VERing.Length; i++)
                    {
                        if (button.VERing[i]) sb.AppendFormat("<k k='{0}'>1</k>", i);
                        else sb.AppendFormat("<k k='{0}'>0</k>", i);
                    }
                    sb.Append("</j>");
                }
            }
            if (sb.Length > 0)
            {
                sb.Append("</i>");
                string build = sb.ToString();
                string response = PutData("1509", build);

                if (!string.IsNullOrEmpty(response))
                {
                    success = !HasError(response);
                }
                if (success)
                {
                    LogUtil.Log("PutVirtualRinging({0}) OK for {1}", ext, build);
                }
                else
                {
                    LogUtil.Log("PutVirtualRinging({0}) Failed for {1}", ext, build);
                    LogUtil.Log("   Error Text: {0}", LastErrorText);
                }
            }
            else
            {
                LogUtil.Log("PutVirtualRinging({0}): No VE keys found", ext);
            }
            return success;
        }

        public bool GetDelayRinging(UcExtDetails ext, List<UcButtonDef> buttons)
        {
            int port = ext.Index;
            bool result = false;

            try
            {
                UcButtonDef btn = null;

                string response = GetRowData("1511", port);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    bool isPut = false;
                    int j = -1;
                    int k;
                    string val = string.Empty;
                    string data = string.Empty;

                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                string ret;
                                if (string.Compare(xr.Name, "j", true) == 0)
                                {
                                    btn = null;
                                    ret = xr.GetAttribute("j");
                                    if (!string.IsNullOrEmpty(ret))
                                    {
                                        if (!int.TryParse(ret, out j))
                                        {
                                            j = -1;
                                        }
                                    }
                                    else
                                    {
                                        j++;
                                    }
                                    if (j >= 0 && j < buttons.Count)
                                    {
                                        btn = buttons[j];
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0 && btn != null)
                                {
                                    ret = xr.GetAttribute("k");
                                    if (!string.IsNullOrEmpty(ret))
                                    {
                                        if (int.TryParse(ret, out k))
                                        {
                                            if (k >= 0 && k < 8)
                                            {
                                                ret = xr.ReadString();
                                                if (!string.IsNullOrEmpty(ret))
                                                {
                                                    btn.DelayRing[k] = ret.Equals("1");
                                                    result = true;
                                                }
                                                else
                                                {
                                                    btn.DelayRing[k] = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool PutDelayRinging(int port, List<UcButtonDef> buttons)
        {
            bool success = false;

            StringBuilder sb = new StringBuilder();
            string ext = port.ToString();
            if (porthash != null)
            {
                if (porthash.ContainsKey(port))
                {
                    ext = porthash[port].Number;
                }
            }
            foreach (UcButtonDef button in buttons)
            {
                if (button.IsVEKey)
                {
                    if (sb.Length == 0)
                    {
                        sb.AppendFormat("<i i='{0}'>", port);
                    }
                    sb.AppendFormat("<j j='{0}'>", button.ButtonNo);
                    LogUtil.Log("PutDelayRinging({0}): Update delay ring for {1}", ext, button);
                    for (int i = 0; i < button.DelayRing.Length; i++)
                    {
                        if (button.DelayRing[i]) sb.AppendFormat("<k k='{0}'>1</k>", i);
                        else sb.AppendFormat("<k k='{0}'>0</k>", i);
                    }
                    sb.Append("</j>");
                }
            }
            if (sb.Length > 0)
            {
                sb.Append("</i>");
                string build = sb.ToString();
                string response = PutData("1511", build);

                if (!string.IsNullOrEmpty(response))
                {
                    success = !HasError(response);
                }
                if (success)
                {
                    LogUtil.Log("PutDelayRinging({0}) OK for {1}", ext, build);
                }
                else
                {
                    LogUtil.Log("PutDelayRinging({0}) Failed for {1}", ext, build);
                    LogUtil.Log("   Error Text: {0}", LastErrorText);
                }
            }
            else
            {
                LogUtil.Log("PutDelayRinging({0}): No VE keys found", ext);
            }
            return success;
        }
        #endregion

        #region XmlPro Get [ 1501 ] - Name/DN
        /// <summary>
        /// Retrieves the extension name/description
        /// </summary>
        /// <param name="dn">extension to retrieve details</param>
        /// <returns>extension name/description</returns>
        public string GetExtensionName(string dn)
        {
            string result = string.Empty;
            if (extHash == null || extHash.Count == 0)
            {
                LogUtil.Log("XmlPro.GetExtensionName: retrieve all extensions");
                GetExtensions();
            }
            if (extHash != null)
            {
                if (extHash.ContainsKey(dn))
                {
                    result = extHash[dn].Name;
                }
            }
            return result;
        }

        /// <summary>
        /// Update the extension name/description
        /// </summary>
        /// <param name="ext">extension to update</param>
        /// <returns>true if successful</returns>
        public bool PutExtensionName(UcExtDetails ext)
        {
            bool success = false;
            
            string response = PutValue("1501", ext.Index, 0, 0, ext.Name);
            if (!string.IsNullOrEmpty(response)) success = !HasError(response);
            return success;
        }
        #endregion

        #region XmlPro Get [ 1102->DN ]

        /// <summary>
        /// Query PBX for port number assigned to indicated extension number
        /// </summary>
        /// <param name="extNumber">extension number</param>
        /// <returns>port number registered to DN, else a negative value</returns>
        public int GetExtensionPort(string extNumber)
        {
            int port = -1;
            if (extHash != null && extHash.ContainsKey(extNumber))
            {
                UcExtDetails ext = extHash[extNumber];
                port = ext.Index;
            }
            else
            {
                string response = FindRow("1102", extNumber);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    bool isPut = false;
                    int value = -1;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    string temp = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(temp))
                                    {
                                        if (int.TryParse(temp, out value))
                                        {
                                            port = value;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return port;
        }
        #endregion

        #region XmlPro Get [ 1110 - 1116 ] - Service Codes

        /// <summary>
        /// Retrieve the PBX Service Codes
        /// </summary>
        /// <returns>List of redirect/dial codes used by the indicated PBX</returns>
        public List<UcSvcCodeDef> GetServiceCodes()
        {
            List<UcSvcCodeDef> result = new List<UcSvcCodeDef>();

            List<UcSvcCodeDef> tmp;
            int i = 1110;
            while (i < 1117)
            {
                tmp = GetServiceCodes(i.ToString());
                if (tmp != null)
                {
                    result.AddRange(tmp);
                }
                i++;
            }
            return result;
        }

        /// <summary>
        /// Retrieve the PBX Service Codes for the indicated Macro Block
        /// </summary>
        /// <param name="mb">XmlPro macro block number</param>
        /// <returns>List of redirect/dial codes used by the indicated PBX and macro block number</returns>
        public List<UcSvcCodeDef> GetServiceCodes(string mb)
        {
            List<UcSvcCodeDef> resultList = new List<UcSvcCodeDef>();
            bool isPut = false;
            string idx;
            int code;
            string description;
            int add = 0;

            string resp = GetData(mb);
            if (!string.IsNullOrEmpty(resp))
            {
                add = int.Parse(mb);
                add *= 100;
                XmlTextReader xr = CreateReader(resp);
                isPut = false;
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        if (string.Compare(xr.Name, "put", true) == 0)
                        {
                            isPut = true;
                        }
                        else if (isPut)
                        {
                            if (string.Compare(xr.Name, "i", true) == 0)
                            {
                                idx = xr.GetAttribute("i");
                                if (!string.IsNullOrEmpty(idx))
                                {
                                    if (int.TryParse(idx, out code))
                                    {
                                        description = xr.ReadString();
                                        code++;
                                        code += add;
                                        UcSvcCodeDef dial = new UcSvcCodeDef(code.ToString(), description);
                                        resultList.Add(dial);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return resultList;
        }
        #endregion

        #region XmlPro Get [ 2016 ] - Text Messages

        /// <summary>
        /// Retrieve the PBX Text Message templates
        /// </summary>
        /// <returns>List of templates defined on the indicated PBX</returns>
        public List<UcTextMsgDef> GetTextMessages()
        {
            List<UcTextMsgDef> resultList = new List<UcTextMsgDef>();
            bool isPut = false;
            string idx;
            int code;
            string description;

            string resp = GetData("2016");
            if (!string.IsNullOrEmpty(resp))
            {
                XmlTextReader xr = CreateReader(resp);
                isPut = false;
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        if (string.Compare(xr.Name, "put", true) == 0)
                        {
                            isPut = true;
                        }
                        else if (isPut)
                        {
                            if (string.Compare(xr.Name, "i", true) == 0)
                            {
                                idx = xr.GetAttribute("i");
                                if (!string.IsNullOrEmpty(idx))
                                {
                                    if (int.TryParse(idx, out code))
                                    {
                                        description = xr.ReadString();
                                        code++;
                                        UcTextMsgDef dial = new UcTextMsgDef(code, description);
                                        resultList.Add(dial);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return resultList;
        }
        #endregion

        #region XmlPro List (List all machine blocks starting with)
        /// <summary>
        /// Retrieves a list of all XmlPro data blocks
        /// </summary>
        /// <returns>a list of XmlPro Data Blocks</returns>
        public List<string> ListBlocks()
        {
            return ListBlocks(null);
        }

        /// <summary>
        /// Retrieves a list of all XmlPro data blocks identified by the optional <paramref name="filter">filter</paramref>
        /// </summary>
        /// <param name="filter">first few characters to insist the data block has to begin with (e.g 110)</param>
        /// <returns>a list of XmlPro Data Blocks</returns>
        public List<string> ListBlocks(string filter)
        {
            List<string> resultList = new List<string>();
            string found = null;
            try
            {
                string cmd = "<list><mb/></list>";
                if (!string.IsNullOrEmpty(filter))
                {
                    cmd = string.Format(templateList, filter);
                }
                string resp = SendRequest(cmd);
                if (!string.IsNullOrEmpty(resp))
                {
                    XmlTextReader xr = CreateReader(resp);
                    bool isGet = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "get", true) == 0)
                            {
                                isGet = true;
                            }
                            else if (isGet)
                            {
                                if (string.Compare(xr.Name, "mb", true) == 0)
                                {
                                    found = xr.GetAttribute("mb");
                                    if (!string.IsNullOrEmpty(found))
                                    {
                                        if (!resultList.Contains(found))
                                        {
                                            resultList.Add(found);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                LastResponse = resp;
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return resultList;
        }
        #endregion

        #region XmlPro [ 2057 ] - Contact Management

        /// <summary>
        /// Retrieves contact details for a specific number
        /// </summary>
        /// <param name="phone">7 digit block to locate number with</param>
        /// <returns>contact details for name matching the indicated number, else null</returns>
        public UcUserInfo GetUserByNumber(string phone)
        {
            return GetUserByCell(6, phone);
        }

        /// <summary>
        /// Used to retrieve the specific user details, including the index number.
        /// </summary>
        /// <param name="id">user ID to retrieve</param>
        /// <returns>contact details for the user.  May return null if user not found</returns>
        /// <remarks>User ID is considered unique too this method</remarks>
        public UcUserInfo GetUserDetails(string id)
        {
            // first check all the records using an XMLPro Find request
            UcUserInfo result = GetUserByCell(0, id);
            if (result == null)
            {
                // if this fails, check all entries manually
                LogUtil.Log("XmlPro.GetUserDetails({0}): Search all users", id);
                List<UcUserInfo> users = GetUserInfo();
                if (users != null)
                {
                    foreach (UcUserInfo user in users)
                    {
                        if (string.Compare(id, user.UserID, true) == 0)
                        {
                            LogUtil.Log("XmlPro.GetUserDetails({0}): Found at index {1}", id, user.Index);
                            result = user;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Retrieves the contact information for a specific user
        /// </summary>
        /// <param name="col">column to query (e.g. 6 = telephone 1)</param>
        /// <param name="val">row's data</param>
        /// <returns>contact information (see <see cref="UcUserInfo"/>) for the indicated user, else null.</returns>
        internal UcUserInfo GetUserByCell(int col, string val)
        {
            UcUserInfo result = null;

            try
            {
                bool isPut = false;
                string description;
                int row;
                string response = FindRow("2057", col, val);

                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    row = -1;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    description = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(description))
                                    {
                                        int.TryParse(description, out row);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (row >= 0)
                    {
                        response = GetRowData("2057", row);
                        // this data has the full row of data, parse accordingly to build the user object
                        if (!string.IsNullOrEmpty(response))
                        {
                            LastResponse = response;
                            xr = CreateReader(response);
                            isPut = false;
                            while (xr.Read())
                            {
                                if (xr.NodeType == XmlNodeType.Element)
                                {
                                    if (string.Compare(xr.Name, "put", true) == 0)
                                    {
                                        isPut = true;
                                        result = new UcUserInfo(row);
                                    }
                                    else if (isPut)
                                    {
                                        if (string.Compare(xr.Name, "k", true) == 0)
                                        {
                                            if (result != null)
                                            {
                                                description = xr.GetAttribute("k");
                                                if (!string.IsNullOrEmpty(description))
                                                {
                                                    if (int.TryParse(description, out row))
                                                    {
                                                        description = xr.ReadString();
                                                        switch (row)
                                                        {
                                                            case 0:
                                                                result.UserID = description;
                                                                break;
                                                            case 1:
                                                                result.Password = description;
                                                                break;
                                                            case 2:
                                                                result.LastName = description;
                                                                break;
                                                            case 3:
                                                                result.FirstName = description;
                                                                break;
                                                            case 6:
                                                                result.Telephone1 = description;
                                                                break;
                                                            case 7:
                                                                result.LastName2 = description;
                                                                break;
                                                            case 8:
                                                                result.FirstName2 = description;
                                                                break;
                                                            case 9:
                                                                result.Telephone2 = description;
                                                                break;
                                                            case 10:
                                                                result.LastName3 = description;
                                                                break;
                                                            case 11:
                                                                result.FirstName3 = description;
                                                                break;
                                                            case 12:
                                                                result.Telephone3 = description;
                                                                break;
                                                            case 13:
                                                                result.Mobile1 = description;
                                                                break;
                                                            case 14:
                                                                result.Mobile2 = description;
                                                                break;
                                                            case 15:
                                                                result.Email1 = description;
                                                                break;
                                                            case 16:
                                                                result.Email2 = description;
                                                                break;
                                                            case 17:
                                                                result.Company = description;
                                                                break;
                                                            case 18:
                                                                result.Department = description;
                                                                break;
                                                            case 19:
                                                                result.City = description;
                                                                break;
                                                            case 20:
                                                                result.State = description;
                                                                break;
                                                            case 21:
                                                                result.ZipCode = description;
                                                                break;
                                                            case 22:
                                                                result.Country = description;
                                                                break;
                                                            case 23:
                                                                result.Note = description;
                                                                break;
                                                            default:
                                                                break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        /// <summary>
        /// Retrieves the contact information for all known users
        /// </summary>
        /// <returns>list of contact information (see <see cref="UcUserInfo"/>) for the all users, else null.</returns>
        public List<UcUserInfo> GetUserInfo()
        {
            List<UcUserInfo> result = new List<UcUserInfo>();

            try
            {
                bool isPut = false;
                string description;
                int row;
                string response = GetData("2057");
                UcUserInfo user = null;

                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    description = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(description))
                                    {
                                        if (int.TryParse(description, out row))
                                        {
                                            user = new UcUserInfo(row);
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (user != null)
                                    {
                                        description = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(description))
                                        {
                                            if (int.TryParse(description, out row))
                                            {
                                                description = xr.ReadString();
                                                switch (row)
                                                {
                                                    case 0:
                                                        user.UserID = description;
                                                        break;
                                                    case 1:
                                                        user.Password = description;
                                                        break;
                                                    case 2:
                                                        user.LastName = description;
                                                        break;
                                                    case 3:
                                                        user.FirstName = description;
                                                        break;
                                                    case 6:
                                                        user.Telephone1 = description;
                                                        break;
                                                    case 7:
                                                        user.LastName2 = description;
                                                        break;
                                                    case 8:
                                                        user.FirstName2 = description;
                                                        break;
                                                    case 9:
                                                        user.Telephone2 = description;
                                                        break;
                                                    case 10:
                                                        user.LastName3 = description;
                                                        break;
                                                    case 11:
                                                        user.FirstName3 = description;
                                                        break;
                                                    case 12:
                                                        user.Telephone3 = description;
                                                        break;
                                                    case 13:
                                                        user.Mobile1 = description;
                                                        break;
                                                    case 14:
                                                        user.Mobile2 = description;
                                                        break;
                                                    case 15:
                                                        user.Email1 = description;
                                                        break;
                                                    case 16:
                                                        user.Email2 = description;
                                                        break;
                                                    case 17:
                                                        user.Company = description;
                                                        break;
                                                    case 18:
                                                        user.Department = description;
                                                        break;
                                                    case 19:
                                                        user.City = description;
                                                        break;
                                                    case 20:
                                                        user.State = description;
                                                        break;
                                                    case 21:
                                                        user.ZipCode = description;
                                                        break;
                                                    case 22:
                                                        user.Country = description;
                                                        break;
                                                    case 23:
                                                        user.Note = description;
                                                        break;
                                                    case 40:
                                                        user.Extension = description;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (xr.NodeType == XmlNodeType.EndElement)
                        {
                            if (string.Compare(xr.Name, "i", true) == 0)
                            {
                                if (user != null)
                                {
                                    result.Add(user);
                                    user = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            m_userInfo = result;
            return result;
        }

        /// <summary>
        /// Updates the ID, password, last/first name, telephone, mobile, and email values.
        /// </summary>
        /// <param name="user">new information to write to PBX</param>
        /// <returns>true if successful</returns>
        public bool UpdateUserInfo(UcUserInfo user)
        {
            bool success = false;

            string xml = user.ToXml();
            string response = PutData("2057", xml);

            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }
        #endregion

        #region 1069 - General Settings
        public UcGeneralSettings GetServerSettings()
        {
            UcGeneralSettings result = null;

            try
            {
                bool isPut = false;
                string description;
                int row;
                string response = GetRowData("1069", 0);

                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new UcGeneralSettings();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (result != null)
                                    {
                                        description = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(description))
                                        {
                                            if (int.TryParse(description, out row))
                                            {
                                                description = xr.ReadString();
                                                switch (row)
                                                {
                                                    case 0:
                                                        result.IsAvailable = description.Equals("1");
                                                        break;
                                                    case 1:
                                                        result.ServerIP = description;
                                                        break;
                                                    case 2:
                                                        result.ServerName = description;
                                                        break;
                                                    case 3:
                                                        if (int.TryParse(description, out row)) result.ServerPort = row;
                                                        break;
                                                    case 4:
                                                        result.EnableTrace = description.Equals("1");
                                                        break;
                                                    case 5:
                                                        result.UseServerName = description.Equals("1");
                                                        break;
                                                    case 6:
                                                        result.LargeSystem = description.Equals("1");
                                                        break;
                                                    case 7:
                                                        result.AutoRestart = description.Equals("1");
                                                        break;
                                                    case 8:
                                                        row = 0;
                                                        if(description.Equals("1")) row = 1;
                                                        result.RestartFrequency = (Frequency)row;
                                                        break;
                                                    case 9:
                                                        if (int.TryParse(description, out row))
                                                        {
                                                            result.RestartDayOfWeek = (DayOfWeek)row;
                                                        }
                                                        break;
                                                    case 10:
                                                        if (int.TryParse(description, out row))
                                                        {
                                                            result.RestartWeek = row;
                                                        }
                                                        break;
                                                    case 11:
                                                        if (int.TryParse(description, out row))
                                                        {
                                                            result.MonthlyDay = (DayOfWeek)row;
                                                        }
                                                        break;
                                                    case 12:
                                                        DateTime t = DateTime.Now.Date;
                                                        if (DateTime.TryParse(description, out t))
                                                        {
                                                            result.RestartTime = t;
                                                        }
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool UpdateServerSettings(UcGeneralSettings settings)
        {
            bool success = false;

            string xml = settings.ToXml();
            string response = PutData("1069", xml);

            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }
        #endregion

        #region Voice Mail Summary (GetVmPilot)
        public string GetVmPilot()
        {
            string result = null;

            try
            {
                string bnValue = GetValue("4501", 0, 0, 0);
                if (!string.IsNullOrEmpty(bnValue))
                {
                    int val = 0;
                    if (int.TryParse(bnValue, out val))
                    {
                        val--;
                        result = GetValue("1107", val, 0, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public UcVoiceMailSettings GetVmSettings()
        {
            UcVoiceMailSettings result = null;

            try
            {
                bool isPut = false;
                string description;
                int row;
                string response = GetRowData("1070", 0);
                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;

                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new UcVoiceMailSettings();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (result != null)
                                    {
                                        description = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(description))
                                        {
                                            if (int.TryParse(description, out row))
                                            {
                                                description = xr.ReadString();
                                                switch (row)
                                                {
                                                    case 0:
                                                        result.IsEnabled = description.Equals("1");
                                                        break;
                                                    case 1:
                                                        result.UM8000IP = description;
                                                        break;
                                                    case 2:
                                                        if (int.TryParse(description, out row)) result.UM8000Port = row;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool UpdateVmSettings(UcVoiceMailSettings settings)
        {
            bool result = false;

            string xml = settings.ToXml();
            string response = PutData("1070", xml);

            if (!string.IsNullOrEmpty(response))
            {
                result = !HasError(response);
            }
            return result;
        }
        #endregion

        #region 4718 & 4702 - SMTP (E-Mail) and Mailboxes
        /// <summary>
        /// Retrieve PBX E-Mail setting data
        /// </summary>
        public UcSmtpSettings GetSmtp()
        {
            UcSmtpSettings result = null;
            int idx;
            string value;
            bool isPut = false;

            try
            {
                string resp = GetData("4718");
                if (!string.IsNullOrEmpty(resp))
                {
                    XmlTextReader xr = CreateReader(resp);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new UcSmtpSettings();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (result != null)
                                    {
                                        value = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(value))
                                        {
                                            if (int.TryParse(value, out idx))
                                            {
                                                value = xr.ReadString();
                                                if (!string.IsNullOrEmpty(value))
                                                {
                                                    switch (idx)
                                                    {
                                                        case 0:
                                                            result.IsEnabled = value.Equals("1");
                                                            break;
                                                        case 1:
                                                            result.Server = value;
                                                            break;
                                                        case 2:
                                                            if (int.TryParse(value, out idx)) result.Port = idx;
                                                            break;
                                                        case 3:
                                                            result.IsSecure = value.Equals("1");
                                                            break;
                                                        case 4:
                                                            result.Authenticate = value.Equals("1");
                                                            break;
                                                        case 5:
                                                            result.Username = value;
                                                            break;
                                                        case 6:
                                                            result.Password = value;
                                                            break;
                                                        case 7:
                                                            result.SendFrom = value;
                                                            break;
                                                        case 8:
                                                            result.ReplyTo = value;
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public List<VmBoxSettings> GetMailboxes()
        {
            List<VmBoxSettings> result = new List<VmBoxSettings>();
            int idx;
            int num;
            string value;
            bool isPut = false;

            try
            {
                string resp = GetData("4702");
                VmBoxSettings box = null;
                if (!string.IsNullOrEmpty(resp))
                {
                    XmlTextReader xr = CreateReader(resp);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    value = xr.GetAttribute("i");
                                    if(!string.IsNullOrEmpty(value))
                                    {
                                        if(int.TryParse(value, out idx))
                                        {
                                            box = new VmBoxSettings(idx);
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (box != null)
                                    {
                                        value = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(value))
                                        {
                                            if (int.TryParse(value, out idx))
                                            {
                                                value = xr.ReadString();
                                                if (!string.IsNullOrEmpty(value))
                                                {
                                                    switch (idx)
                                                    {
                                                        case 0:
                                                            if (int.TryParse(value, out num))
                                                            {
                                                                box.BoxType = (MailboxType)num;
                                                            }
                                                            break;
                                                        case 1:
                                                            box.Extension = value;
                                                            break;
                                                        case 2:
                                                            if (int.TryParse(value, out num))
                                                            {
                                                                box.MsgCount = num;
                                                            }
                                                            break;
                                                        case 3:
                                                            if (int.TryParse(value, out num))
                                                            {
                                                                box.PlaybackOrder = (MsgPlaybackOrder)num;
                                                            }
                                                            break;
                                                        case 4:
                                                            if (int.TryParse(value, out num))
                                                            {
                                                                box.SaveMode = (AutoSaveMode)num;
                                                            }
                                                            break;
                                                        case 19:
                                                            box.EmailNotify = value.Equals("1");
                                                            break;
                                                        case 20:
                                                            box.EmailAddress = value;
                                                            break;
                                                        case 21:
                                                            box.EmailAttachment = value.Equals("1");
                                                            break;
                                                        case 26:
                                                            if (int.TryParse(value, out num))
                                                            {
                                                                box.EmailMsgSaveDelete = (EmailMsgOption)num;
                                                            }
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if(xr.NodeType == XmlNodeType.EndElement)
                        {
                            if (string.Compare(xr.Name, "i", true) == 0)
                            {
                                if (box != null)
                                {
                                    if (!string.IsNullOrEmpty(box.Extension))
                                    {
                                        result.Add(box);
                                    }
                                }
                                box = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool PutMailbox(VmBoxSettings settings)
        {
            bool result = false;

            string xml = settings.ToXml();
            string response = PutData("4702", xml);

            if (!string.IsNullOrEmpty(response))
            {
                result = !HasError(response);
            }
            return result;
        }
        #endregion

        #region 1071 - ACD Settings
        /// <summary>
        /// Retrieve Command Center Settings
        /// </summary>
        public UcAcdMisSettings GetAcdMisSettings()
        {
            UcAcdMisSettings result = null;

            try
            {
                bool isPut = false;
                string val;
                int num;
                string response = GetRowData("1071", 0);

                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new UcAcdMisSettings();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (result != null)
                                    {
                                        val = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out num))
                                            {
                                                val = xr.ReadString();
                                                switch (num)
                                                {
                                                    case 0:
                                                        result.ServerIP = val;
                                                        break;
                                                    case 1:
                                                        result.ServerName = val;
                                                        break;
                                                    case 2:
                                                        if (int.TryParse(val, out num)) result.ServerPort = num;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool UpdateAcdMisSettings(UcAcdMisSettings settings)
        {
            bool result = false;

            string xml = settings.ToXml();
            string response = PutData("1071", xml);

            if (!string.IsNullOrEmpty(response))
            {
                result = !HasError(response);
            }
            return result;
        }
        #endregion

        #region 2058 - Presence Management
        /// <summary>
        /// Retrieves Presence setting data
        /// </summary>
        /// <returns>current setting</returns>
        public UcPresenceSettings GetPresenceSettings()
        {
            UcPresenceSettings result = null;

            try
            {
                bool isPut = false;
                string val;
                int num;
                string response = GetRowData("2058", 0);

                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new UcPresenceSettings();
                                result.Details = new UcPresenceSetting[14];
                                for (int i = 0; i < result.Details.Length; i++)
                                {
                                    result.Details[i] = new UcPresenceSetting();
                                }
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (result != null)
                                    {
                                        val = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out num))
                                            {
                                                val = xr.ReadString();
                                                if (num < 9)
                                                {
                                                    result.Details[num].IsEnabled = val.Equals("1");
                                                }
                                                else
                                                {
                                                    switch (num)
                                                    {
                                                        case 9:
                                                            result.Details[13].IsEnabled = val.Equals("1");
                                                            break;
                                                        case 10:
                                                            result.AllowCustomPresence = val.Equals("1");
                                                            break;
                                                        case 11:
                                                            result.Details[9].Description = val;
                                                            break;
                                                        case 12:
                                                            result.Details[9].IsEnabled = val.Equals("1");
                                                            break;
                                                        case 13:
                                                            result.Details[10].Description = val;
                                                            break;
                                                        case 14:
                                                            result.Details[10].IsEnabled = val.Equals("1");
                                                            break;
                                                        case 15:
                                                            result.Details[11].Description = val;
                                                            break;
                                                        case 16:
                                                            result.Details[11].IsEnabled = val.Equals("1");
                                                            break;
                                                        case 17:
                                                            result.Details[12].Description = val;
                                                            break;
                                                        case 18:
                                                            result.Details[12].IsEnabled = val.Equals("1");
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        /// <summary>
        /// Updates the PBX to represent the indicated options
        /// </summary>
        public bool UpdatePresenceSettings(UcPresenceSettings settings)
        {
            bool result = false;

            string xml = settings.ToXml();
            string response = PutData("2058", xml);

            if (!string.IsNullOrEmpty(response))
            {
                result = !HasError(response);
            }
            return result;
        }
        #endregion

        #region 2059 - User Management

        /// <summary>
        /// Get all the users defined on the PBX
        /// </summary>
        /// <returns>list of user settings</returns>
        public List<UcUserSetting> GetUserSettings()
        {
            return GetUserSettings(true);
        }
        /// <summary>
        /// Get all the users defined on the PBX
        /// </summary>
        /// <returns>list of user settings</returns>
        public List<UcUserSetting> GetUserSettings(bool all)
        {
            List<UcUserSetting> result = new List<UcUserSetting>();

            try
            {
                bool isPut = false;
                string val;
                int num;
                bool isStored = false;
                string response = GetData("2059");
                UcUserSetting user = null;

                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    isStored = false;
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            if (m_userHash.ContainsKey(num))
                                            {
                                                user = m_userHash[num];
                                            }
                                            else
                                            {
                                                user = new UcUserSetting(num);
                                            }
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (user != null)
                                    {
                                        val = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out num))
                                            {
                                                val = xr.ReadString();
                                                switch (num)
                                                {
                                                    case 0:
                                                        user.UserID = val;
                                                        break;
                                                    case 1:
                                                        user.Password = val;
                                                        break;
                                                    case 2:
                                                        user.AllowClient = val.Equals("1");
                                                        break;
                                                    case 3:
                                                        user.AllowWeb = val.Equals("1");
                                                        break;
                                                    case 4:
                                                        user.DesksetExt = val;
                                                        break;
                                                    case 5:
                                                        user.SoftphoneExt = val;
                                                        break;
                                                    case 6:
                                                        user.AllowIM = val.Equals("1");
                                                        break;
                                                    case 7:
                                                        user.AllowSharedEdit = val.Equals("1");
                                                        break;
                                                    case 8:
                                                        user.AllowPresenceChange = val.Equals("1");
                                                        break;
                                                    case 9:
                                                        user.AllowPhoneMsg = val.Equals("1");
                                                        break;
                                                    case 10:
                                                        user.AllowPhoneMonitor = val.Equals("1");
                                                        break;
                                                    case 11:
                                                        user.AllowMonitorBlock = val.Equals("1");
                                                        break;
                                                    case 12:
                                                        user.AllowServerConnect = val.Equals("1");
                                                        break;
                                                    case 13:
                                                        if (val.Equals("1"))
                                                        {
                                                            user.LicenseLevel = UcLicenseLevel.Deskset;
                                                        }
                                                        else if (val.Equals("2"))
                                                        {
                                                            user.LicenseLevel = UcLicenseLevel.Both;
                                                        }
                                                        else
                                                        {
                                                            user.LicenseLevel = UcLicenseLevel.Softphone;
                                                        }
                                                        break;
                                                    case 14:
                                                        user.LoginDeskset = val.Equals("1");
                                                        break;
                                                    case 15:
                                                        user.IsAttendant = val.Equals("1");
                                                        break;
                                                    case 16:
                                                        user.TrialMode = val.Equals("1");
                                                        break;
                                                    case 17:
                                                        user.EnableVM = val.Equals("1");
                                                        break;
                                                    case 18:
                                                        user.AgentMode = val.Equals("1");
                                                        break;
                                                    case 19:
                                                        user.AbandonedCallback = val.Equals("1");
                                                        break;
                                                    case 20:
                                                        user.AllowCrm = val.Equals("1");
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (xr.NodeType == XmlNodeType.EndElement)
                        {
                            if (string.Compare(xr.Name, "i", true) == 0)
                            {
                                if (user != null)
                                {
                                    if (all || !string.IsNullOrEmpty(user.UserID))
                                    {
                                        result.Add(user);
                                        // check the dictionary
                                        if (!m_userHash.ContainsKey(user.Index))
                                        {
                                            m_userHash.Add(user.Index, user);
                                            if (!string.IsNullOrEmpty(user.UserID))
                                            {
                                                LogUtil.Log("GetUserSettings: Add user {0}/{1}", user.Index, user.UserID);
                                            }
                                        }
                                        else if (!string.IsNullOrEmpty(user.UserID))
                                        {
                                            LogUtil.Log("GetUserSettings: Update user {0}/{1} with IsSupervisor:{2}", user.Index, user.UserID, user.IsSupervisor);
                                        }
                                    }
                                    user = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            if (all) m_userSettings = result;
            return result;
        }

        public UcUserSetting FindUser(string id)
        {
            UcUserSetting result = GetUserSettingByCell(0, id);
            if (result == null)
            {
                // if this fails, check all the data...
                List<UcUserSetting> users = GetUserSettings(false);
                foreach (UcUserSetting user in users)
                {
                    if (string.Compare(user.UserID, id, true) == 0)
                    {
                        result = user;
                        break;
                    }
                }
            }

            return result;
        }

        public UcUserSetting FindUser(int idx)
        {
            UcUserSetting result = null;
            return result;
        }

        /// <summary>
        /// Gets the settings for the indicated user
        /// </summary>
        /// <param name="idx">user record number</param>
        /// <returns>UCOne user settings information</returns>
        public UcUserSetting GetUserSetting(int idx)
        {
            UcUserSetting result = null;

            try
            {
                bool isPut = false;
                string val;
                LogUtil.Log("XmlProWrapper.GetUserSetting({0})", idx);
                string response = GetRowData("2059", idx);

                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new UcUserSetting(idx);
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (result != null)
                                    {
                                        val = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out idx))
                                            {
                                                val = xr.ReadString();
                                                switch (idx)
                                                {
                                                    case 0:
                                                        result.UserID = val;
                                                        break;
                                                    case 1:
                                                        result.Password = val;
                                                        break;
                                                    case 2:
                                                        result.AllowClient = val.Equals("1");
                                                        break;
                                                    case 3:
                                                        result.AllowWeb = val.Equals("1");
                                                        break;
                                                    case 4:
                                                        result.DesksetExt = val;
                                                        break;
                                                    case 5:
                                                        result.SoftphoneExt = val;
                                                        break;
                                                    case 6:
                                                        result.AllowIM = val.Equals("1");
                                                        break;
                                                    case 7:
                                                        result.AllowSharedEdit = val.Equals("1");
                                                        break;
                                                    case 8:
                                                        result.AllowPresenceChange = val.Equals("1");
                                                        break;
                                                    case 9:
                                                        result.AllowPhoneMsg = val.Equals("1");
                                                        break;
                                                    case 10:
                                                        result.AllowPhoneMonitor = val.Equals("1");
                                                        break;
                                                    case 11:
                                                        result.AllowMonitorBlock = val.Equals("1");
                                                        break;
                                                    case 12:
                                                        result.AllowServerConnect = val.Equals("1");
                                                        break;
                                                    case 13:
                                                        if (val.Equals("1"))
                                                        {
                                                            result.LicenseLevel = UcLicenseLevel.Deskset;
                                                        }
                                                        else if (val.Equals("2"))
                                                        {
                                                            result.LicenseLevel = UcLicenseLevel.Both;
                                                        }
                                                        else
                                                        {
                                                            result.LicenseLevel = UcLicenseLevel.Softphone;
                                                        }
                                                        break;
                                                    case 14:
                                                        result.LoginDeskset = val.Equals("1");
                                                        break;
                                                    case 15:
                                                        result.IsAttendant = val.Equals("1");
                                                        break;
                                                    case 16:
                                                        result.TrialMode = val.Equals("1");
                                                        break;
                                                    case 17:
                                                        result.EnableVM = val.Equals("1");
                                                        break;
                                                    case 18:
                                                        result.AgentMode = val.Equals("1");
                                                        break;
                                                    case 19:
                                                        result.AbandonedCallback = val.Equals("1");
                                                        break;
                                                    case 20:
                                                        result.AllowCrm = val.Equals("1");
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (!isPut) 
                    {
                        LogUtil.Log("XmlProWrapper.GetUserSetting: Unable to read user setting details {0}", LastErrorText);
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        internal UcUserSetting GetUserSettingByCell(int col, string val)
        {
            UcUserSetting result = null;

            try
            {
                bool isPut = false;
                LogUtil.Log("XmlProWrapper.GetUserSettingByCell: Looking for user value {0}", val);
                string description;
                int row;
                string response = FindRow("2059", col, val);

                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    row = -1;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    description = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(description))
                                    {
                                        int.TryParse(description, out row);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (row >= 0)
                    {
                        LogUtil.Log("XmlProWrapper.GetUserSettingByCell: Found at row {0}", row);
                        result = GetUserSetting(row);
                    }
                    else
                    {
                        LogUtil.Log("XmlProWrapper.GetUserSettingByCell: User not found {0}", LastErrorText);
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool ResetUserSetting(int index)
        {
            bool success = false;
            UcUserSetting settings = new UcUserSetting(index);
            string xml = settings.ToXml();
            string response = PutData("2059", xml);
            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }

        public bool UpdateUserSetting(UcUserSetting user)
        {
            bool success = false;
            string xml = user.ToXml();

            LogUtil.Log("XmlPro.UpdateUserSetting({0}/{1})", user.Index, user.UserID);

            string response = PutData("2059", xml);
            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }

        public bool ChangePassword(UcUserSetting user, string newPw)
        {
            bool success = false;
            string response = PutValue("2059", user.Index, 0, 1, newPw);
            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }
        #endregion

        #region Telephony Service (2060)
        public UcTelSettings GetTelephonySettings()
        {
            UcTelSettings result = null;

            try
            {
                bool isPut = false;
                string val;
                int num;
                string response = GetRowData("2060", 0);

                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new UcTelSettings();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (result != null)
                                    {
                                        val = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out num))
                                            {
                                                val = xr.ReadString();
                                                switch (num)
                                                {
                                                    case 0:
                                                        result.UseConsultForTransfer = val.Equals("1");
                                                        break;
                                                    case 1:
                                                        result.EmergencyNumber = val;
                                                        break;
                                                    case 2:
                                                        if (int.TryParse(val, out num)) result.ExceptionCount = num;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool UpdateTelephonySettings(UcTelSettings settings)
        {
            bool result = false;

            string xml = settings.ToXml();
            string response = PutData("2060", xml);

            if (!string.IsNullOrEmpty(response))
            {
                result = !HasError(response);
            }
            return result;
        }

        public UcAbandonSettings GetAbandonSettings()
        {
            UcAbandonSettings result = null;

            try
            {
                bool isPut = false;
                string val;
                int num;
                string response = GetRowData("2061", 0);

                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new UcAbandonSettings();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (result != null)
                                    {
                                        val = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out num))
                                            {
                                                val = xr.ReadString();
                                                switch (num)
                                                {
                                                    case 0:
                                                        result.EnableAlerts = val.Equals("1");
                                                        break;
                                                    case 1:
                                                        result.MinWaitTime = val;
                                                        break;
                                                    case 2:
                                                        result.ClearTime = val;
                                                        break;
                                                    case 3:
                                                        result.ClearDuplicates = val.Equals("1");
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool UpdateAbandonSettings(UcAbandonSettings settings)
        {
            bool result = false;

            string xml = settings.ToXml();
            string response = PutData("2061", xml);

            if (!string.IsNullOrEmpty(response))
            {
                result = !HasError(response);
            }
            return result;
        }

        public int GetDialPlanLength()
        {
            int result = 0;
            int idx;
            string value;
            bool isPut = false;

            string resp = RetrieveData(GET_DIGIT_LEN);
            if (!string.IsNullOrEmpty(resp))
            {
                XmlTextReader xr = CreateReader(resp);
                isPut = false;
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        if (string.Compare(xr.Name, "put", true) == 0)
                        {
                            isPut = true;
                        }
                        else if (isPut)
                        {
                            if (string.Compare(xr.Name, "k", true) == 0)
                            {
                                value = xr.ReadString();
                                if (!string.IsNullOrEmpty(value))
                                {
                                    if (int.TryParse(value, out idx))
                                    {
                                        if (idx > result)
                                        {
                                            result = idx;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (extHash.Count == 0)
            {
                List<string> exts = GetExtensionNumbers();
                foreach (string ext in exts)
                {
                    value = ext;
                    if (value.Length > result) result = value.Length;
                }
            }
            else
            {
                foreach (string ext in extHash.Keys)
                {
                    value = ext;
                    if (value.Length > result)
                    {
                        result = value.Length;
                    }
                }
            }
            return result;
        }

        public List<UcDialException> GetDialExceptions()
        {
            List<UcDialException> result = null;

            try
            {
                bool isPut = false;
                UcDialException ex;
                string val;
                int num;
                string response = GetData("2062");

                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<UcDialException>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            val = xr.ReadString();
                                            if (!string.IsNullOrEmpty(val))
                                            {
                                                ex = new UcDialException(num);
                                                ex.Number = val;
                                                result.Add(ex);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool UpdateDialException(UcDialException rule)
        {
            bool result = false;

            string xml = rule.ToXml();
            string response = PutData("2062", xml);

            if (!string.IsNullOrEmpty(response))
            {
                result = !HasError(response);
            }
            return result;
        }
        #endregion

        #region 2409 - Network Forwarding
        public List<UcForwardSetting> GetForwardStatus()
        {
            List<UcForwardSetting> result = null;
            try
            {
                if (porthash == null || porthash.Count == 0)
                {
                    LogUtil.Log("XmlPro.GetForwardStatus: retrieve all extensions");
                    GetExtensions();
                }

                string response = GetData("2409");
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    bool isPut = false;
                    int index = -1;
                    string temp = string.Empty;
                    string val = string.Empty;
                    string num;
                    UcForwardSetting detail = null;

                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<UcForwardSetting>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    detail = null;
                                    num = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(num))
                                    {
                                        if (int.TryParse(num, out index))
                                        {
                                            if (porthash.ContainsKey(index))
                                            {
                                                num = porthash[index].Number;
                                                detail = new UcForwardSetting(num, index);
                                                result.Add(detail);
                                            }
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0 && detail != null)
                                {
                                    num = xr.GetAttribute("k");
                                    if (!string.IsNullOrEmpty(num))
                                    {
                                        if (num.Equals("0"))
                                        {
                                            num = xr.ReadString();
                                            if (int.TryParse(num, out index))
                                            {
                                                detail.ForwardType = (UcForwardState)index;
                                            }
                                        }
                                        else if (num.Equals("1"))
                                        {
                                            detail.ExternalDestination = xr.ReadString();
                                        }
                                        else if (num.Equals("2"))
                                        {
                                            detail.InternalDestination = xr.ReadString();
                                        }
                                        else if (num.Equals("3"))
                                        {
                                            detail.ExternalBusyDest = xr.ReadString();
                                        }
                                        else if (num.Equals("4"))
                                        {
                                            detail.InternalBusyDest = xr.ReadString();
                                        }
                                        else if (num.Equals("5"))
                                        {
                                            detail.CrossPbxDestination = xr.ReadString();
                                        }
                                        else if (num.Equals("6"))
                                        {
                                            detail.CrossPbxBusyDest = xr.ReadString();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("XmlProWrapper.GetForwardStatus Error: {0}", ex.Message);
            }
            return result;
        }

        public UcForwardSetting GetForwardStatus(string ext)
        {
            UcForwardSetting result = null;

            int port = -1;
            if (extHash.ContainsKey(ext))
            {
                UcExtDetails details = extHash[ext];
                port = details.Index;
            }
            if (port < 0)
            {
                port = GetExtensionPort(ext);
            }
            if (port >= 0)
            {
                string response = GetRowData("2409", port);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    bool isPut = false;
                    int index = -1;
                    string temp = string.Empty;
                    string val = string.Empty;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new UcForwardSetting(ext, port);
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    string num = xr.GetAttribute("k");
                                    if (!string.IsNullOrEmpty(num))
                                    {
                                        if (num.Equals("0"))
                                        {
                                            num = xr.ReadString();
                                            if (int.TryParse(num, out index))
                                            {
                                                result.ForwardType = (UcForwardState)index;
                                            }
                                        }
                                        else if (num.Equals("1"))
                                        {
                                            result.ExternalDestination = xr.ReadString();
                                        }
                                        else if (num.Equals("2"))
                                        {
                                            result.InternalDestination = xr.ReadString();
                                        }
                                        else if (num.Equals("3"))
                                        {
                                            result.ExternalBusyDest = xr.ReadString();
                                        }
                                        else if (num.Equals("4"))
                                        {
                                            result.InternalBusyDest = xr.ReadString();
                                        }
                                        else if (num.Equals("5"))
                                        {
                                            result.CrossPbxDestination = xr.ReadString();
                                        }
                                        else if (num.Equals("6"))
                                        {
                                            result.CrossPbxBusyDest = xr.ReadString();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        public bool UpdateForwardStatus(UcForwardSetting setting)
        {
            bool success = false;

            string xml = setting.ToXml();
            string response = PutData("2409", xml);

            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }

        #endregion

        #region 9303 - Extension Status

        public List<UcExtStatus> GetExtensionStatus()
        {
            List<UcExtStatus> result = null;
            try
            {
                if (porthash == null || porthash.Count == 0)
                {
                    LogUtil.Log("XmlPro.GetExtensionStatus: retrieve all extensions");
                    GetExtensions();
                }

                string response = GetData("9303");
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    bool isPut = false;
                    int index = -1;
                    string temp = string.Empty;
                    string val = string.Empty;
                    string num;
                    UcExtStatus detail = null;

                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<UcExtStatus>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    detail = null;
                                    num = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(num))
                                    {
                                        if (int.TryParse(num, out index))
                                        {
                                            if (porthash.ContainsKey(index))
                                            {
                                                num = porthash[index].Number;
                                                detail = new UcExtStatus(index, num);
                                                result.Add(detail);
                                            }
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0 && detail != null)
                                {
                                    num = xr.GetAttribute("k");
                                    if (!string.IsNullOrEmpty(num))
                                    {
                                        if (num.Equals("0"))
                                        {
                                            num = xr.ReadString();
                                            if (int.TryParse(num, out index))
                                            {
                                                detail.ForwardState = (UcForwardState)index;
                                            }
                                        }
                                        else if (num.Equals("1"))
                                        {
                                            detail.ForwardDestination = xr.ReadString();
                                        }
                                        else if (num.Equals("2"))
                                        {
                                            num = xr.ReadString();
                                            if (int.TryParse(num, out index))
                                            {
                                                if (index > 0) index += 3;
                                                detail.BusyForwardState = (UcForwardState)index;
                                            }
                                        }
                                        else if (num.Equals("3"))
                                        {
                                            detail.BusyDestination = xr.ReadString();
                                        }
                                        else if (num.Equals("4"))
                                        {
                                            num = xr.ReadString();
                                            if (int.TryParse(num, out index))
                                            {
                                                detail.FollowMe = index > 0;
                                            }
                                        }
                                        else if (num.Equals("5"))
                                        {
                                            detail.FollowMeDestination = xr.ReadString();
                                        }
                                        else if (num.Equals("6"))
                                        {
                                            num = xr.ReadString();
                                            if (int.TryParse(num, out index))
                                            {
                                                detail.DoNotDisturb = (UcDndModes)index;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("XmlProWrapper.GetForwardStatus Error: {0}", ex.Message);
            }
            return result;
        }

        public UcExtStatus GetExtensionStatus(string ext)
        {
            UcExtStatus result = null;

            int port = -1;
            if (extHash.ContainsKey(ext))
            {
                UcExtDetails details = extHash[ext];
                port = details.Index;
            }
            if (port < 0)
            {
                port = GetExtensionPort(ext);
            }
            if (port >= 0)
            {
                string response = GetRowData("9303", port);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    bool isPut = false;
                    int index = -1;
                    string temp = string.Empty;
                    string val = string.Empty;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new UcExtStatus();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    string num = xr.GetAttribute("k");
                                    if (!string.IsNullOrEmpty(num))
                                    {
                                        if (num.Equals("0"))
                                        {
                                            num = xr.ReadString();
                                            if (int.TryParse(num, out index))
                                            {
                                                result.ForwardState = (UcForwardState)index;
                                            }
                                        }
                                        else if (num.Equals("1"))
                                        {
                                            result.ForwardDestination = xr.ReadString();
                                        }
                                        else if (num.Equals("2"))
                                        {
                                            num = xr.ReadString();
                                            if (int.TryParse(num, out index))
                                            {
                                                if (index > 0) index += 3;
                                                result.BusyForwardState = (UcForwardState)index;
                                            }
                                        }
                                        else if (num.Equals("3"))
                                        {
                                            result.BusyDestination = xr.ReadString();
                                        }
                                        else if (num.Equals("4"))
                                        {
                                            num = xr.ReadString();
                                            if (int.TryParse(num, out index))
                                            {
                                                result.FollowMe = index > 0;
                                            }
                                        }
                                        else if (num.Equals("5"))
                                        {
                                            result.FollowMeDestination = xr.ReadString();
                                        }
                                        else if (num.Equals("6"))
                                        {
                                            num = xr.ReadString();
                                            if (int.TryParse(num, out index))
                                            {
                                                result.DoNotDisturb = (UcDndModes)index;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    LogUtil.Log("XmlProWrapper.GetExtensionStatus: No data returned for {0}", ext);
                }
            }
            else
            {
                LogUtil.Log("XmlProWrapper.GetExtensionStatus: Unable to find port# for {0}", ext);
            }
            return result;
        }
        #endregion

        #region 4101 - ACD Options
        public UcAcdOptions GetAcdOptions()
        {
            UcAcdOptions result = null;
            try
            {
                string response = GetData("4101");
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    bool isPut = false;
                    int index = -1;
                    string temp = string.Empty;
                    string val = string.Empty;

                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new UcAcdOptions();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    string num = xr.GetAttribute("k");
                                    if (!string.IsNullOrEmpty(num))
                                    {
                                        if (num.Equals("0"))
                                        {
                                            num = xr.ReadString();
                                            result.SupervisorExt = num;
                                        }
                                        else if (num.Equals("1"))
                                        {
                                            num = xr.ReadString();
                                            if (!string.IsNullOrEmpty(num))
                                            {
                                                if (int.TryParse(num, out index))
                                                {
                                                    result.LoginCodeLength = index;
                                                }
                                            }
                                        }
                                        else if (num.Equals("2"))
                                        {
                                            num = xr.ReadString();
                                            if (int.TryParse(num, out index))
                                            {
                                                result.MisNotifyBusy = index > 0;
                                            }
                                        }
                                        else if (num.Equals("3"))
                                        {
                                            num = xr.ReadString();
                                            if (int.TryParse(num, out index))
                                            {
                                                result.MisConnectionPort = index;
                                            }
                                        }
                                        else if (num.Equals("4"))
                                        {
                                            num = xr.ReadString();
                                            if (int.TryParse(num, out index))
                                            {
                                                result.OutputFormat = index;
                                            }
                                        }
                                        else if (num.Equals("5"))
                                        {
                                            num = xr.ReadString();
                                            if (string.Compare(num, "1") == 0)
                                            {
                                                result.IdRestriction = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }
        #endregion

        #region 4102 - Agent Group Assignments
        public List<UcAgentGroupAssignment> GetAgentAssignments()
        {
            List<UcAgentGroupAssignment> posList = new List<UcAgentGroupAssignment>();
            Dictionary<int, UcAgentGroupAssignment> hsh = new Dictionary<int, UcAgentGroupAssignment>();
            if (porthash == null)
            {
                LogUtil.Log("XmlPro.GetAgentAssignments: retrieve all extensions");
                GetExtensions();
            }

            LogUtil.Log("XmlPro.GetAgentAssignments");
            string response = GetData("4102");

            int j;
            string val, ent;
            int num;
            UcAgentGroupAssignment agt = null;
            bool isPut;

            if (!string.IsNullOrEmpty(response))
            {
                XmlTextReader xr = CreateReader(response);
                isPut = false;
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        if (string.Compare(xr.Name, "put", true) == 0)
                        {
                            isPut = true;
                        }
                        else if (isPut)
                        {
                            if (string.Compare(xr.Name, "i", true) == 0)
                            {
                                agt = null;
                                val = xr.GetAttribute("i");
                                if (!string.IsNullOrEmpty(val))
                                {
                                    if (int.TryParse(val, out j))
                                    {
                                        ent = string.Empty;
                                        if (porthash.ContainsKey(j))
                                        {
                                            ent = porthash[j].Number;
                                        }
                                        if (!string.IsNullOrEmpty(ent))
                                        {
                                            agt = new UcAgentGroupAssignment(j, ent);
                                            agt.Name = porthash[j].Name;
                                            posList.Add(agt);
                                            hsh.Add(j, agt);
                                        }
                                    }
                                }
                            }
                            else if (string.Compare(xr.Name, "j", true) == 0)
                            {
                                if (agt != null)
                                {
                                    val = xr.GetAttribute("j");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out j))
                                        {
                                            val = xr.ReadString();
                                            if (!string.IsNullOrEmpty(val))
                                            {
                                                if (int.TryParse(val, out num))
                                                {
                                                    agt.GroupForMode[j] = num;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (posList.Count > 0)
                {
                    // AIC retrieval
                    response = GetColumnData("4117", 0);
                    if (!string.IsNullOrEmpty(response))
                    {
                        xr = CreateReader(response);
                        isPut = false;
                        while (xr.Read())
                        {
                            if (xr.NodeType == XmlNodeType.Element)
                            {
                                if (string.Compare(xr.Name, "put", true) == 0)
                                {
                                    isPut = true;
                                }
                                else if (isPut)
                                {
                                    if (string.Compare(xr.Name, "i", true) == 0)
                                    {
                                        agt = null;
                                        val = xr.GetAttribute("i");
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out j))
                                            {
                                                val = xr.ReadString();
                                                if (val == "1")
                                                {
                                                    if (hsh.ContainsKey(j))
                                                    {
                                                        agt = hsh[j];
                                                        if (agt.Index == j)
                                                        {
                                                            agt.IsAic = true;
                                                            LogUtil.Log("XmlPro.GetAgentAssignments: {0} is AIC", agt.Number);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    LogUtil.Log("XmlPro.GetAgentAssignments: No agent assignments found");
                }
            }
            return posList;
        }
        #endregion

        #region 4121 - Agent Logins
        /// <summary>
        /// Retrieves the list of agent login IDs defined on the PBX
        /// </summary>
        /// <returns>list of agent login ids</returns>
        public List<AgentLogin> GetAgentLogins()
        {
            List<AgentLogin> resultList = new List<AgentLogin>();
            int j;
            string val;
            AgentLogin agt = null;
            bool isPut;
            string response = GetData("4121");

            if (!string.IsNullOrEmpty(response))
            {
                try
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    agt = null;
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out j))
                                        {
                                            agt = new AgentLogin(j);
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (agt != null)
                                    {
                                        val = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out j))
                                            {
                                                val = xr.ReadString();
                                                switch (j)
                                                {
                                                    case 0:
                                                        if (!string.IsNullOrEmpty(val))
                                                        {
                                                            agt.ID = val;
                                                            resultList.Add(agt);
                                                        }
                                                        break;
                                                    case 1:
                                                        if (string.Compare(val, "1") == 0)
                                                        {
                                                            agt.SkillsBased = true;
                                                        }
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_lastEx = ex;
                }
            }
            return resultList;
        }

        /// <summary>
        /// Updates the login ID for the indicated agent
        /// </summary>
        /// <param name="agent">agent details</param>
        /// <returns>true if successful</returns>
        public bool PutAgentLogin(AgentLogin agent)
        {
            bool success = false;

            string xml = agent.ToXml();
            string response = PutData("4121", xml);
            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }
        #endregion

        #region 1117 - ACD Pilots
        public List<AcdPilot> GetAcdPilots()
        {
            List<AcdPilot> resultList = new List<AcdPilot>();

            try
            {
                bool isPut = false;
                string index;
                int Num;
                AcdPilot pilot;

                string response = GetColumnData("1117", 0);

                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    index = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(index))
                                    {
                                        if (int.TryParse(index, out Num))
                                        {
                                            index = xr.ReadString();
                                            if (!string.IsNullOrEmpty(index))
                                            {
                                                Num++;
                                                pilot = new AcdPilot(Num);
                                                pilot.Pilot = index;
                                                resultList.Add(pilot);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
                resultList = null;
            }

            return resultList;
        }
        #endregion

        #region 2034 - Conferencing
        public List<UcConferenceGroup> GetConferenceGroups()
        {
            List<UcConferenceGroup> result = null;

            try
            {
                bool isPut = false;
                UcConferenceGroup group = null;
                string val;
                int num;
                int val2 = 0;
                string[] pilots = GetConferencePilots();

                string response = GetData("2034");
                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<UcConferenceGroup>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    group = null;
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            group = new UcConferenceGroup(num);
                                            result.Add(group);
                                            if (num >= 0 && num < pilots.Length)
                                            {
                                                group.PilotNumber = pilots[num];
                                            }
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (group != null)
                                    {
                                        val = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out num))
                                            {
                                                val = xr.ReadString();
                                                if (!string.IsNullOrEmpty(val))
                                                {
                                                    switch (num)
                                                    {
                                                        case 0:
                                                            group.Name = val;
                                                            break;
                                                        case 1:
                                                            group.Password = val;
                                                            break;
                                                        case 2:
                                                            if (int.TryParse(val, out val2))
                                                            {
                                                                group.MaxParticipants = val2;
                                                            }
                                                            break;
                                                        case 3:
                                                            if (int.TryParse(val, out val2))
                                                            {
                                                                group.MaxDuration = val2;
                                                            }
                                                            break;
                                                        case 4:
                                                            if (int.TryParse(val, out val2))
                                                            {
                                                                group.AlertToneTime = val2;
                                                            }
                                                            break;
                                                        case 5:
                                                            if (int.TryParse(val, out val2))
                                                            {
                                                                group.SkipPassword = val2 > 0;
                                                            }
                                                            break;
                                                        case 6:
                                                            if (int.TryParse(val, out val2))
                                                            {
                                                                group.MCUMode = val2 > 0;
                                                            }
                                                            break;
                                                        case 7:
                                                            if (int.TryParse(val, out val2))
                                                            {
                                                                group.AutoRecord = val2 > 0;
                                                            }
                                                            break;
                                                        case 8:
                                                            group.RecordMailbox = val;
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public string[] GetConferencePilots()
        {
            string[] result = new string[20];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = string.Empty;
            }

            try
            {
                bool isPut = false;
                string val;
                int num;
                
                string response = GetColumnData("1119", 0);
                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            val = xr.ReadString();
                                            if (!string.IsNullOrEmpty(val))
                                            {
                                                if (num >= 0 && num < result.Length)
                                                {
                                                    result[num] = val;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }
        #endregion

        #region 2063 - MultiRing Settings
        public List<UcMultiRing> GetMultiDevSettings()
        {
            List<UcMultiRing> result = new List<UcMultiRing>();

            try
            {
                LogUtil.Log("XmlPro.GetMultiDevSettings");
                bool isPut = false;
                UcMultiRing mr = null;
                string val;
                int num;

                string response = GetData("2063");
                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            mr = new UcMultiRing(num);
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (mr != null)
                                    {
                                        val = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out num))
                                            {
                                                val = xr.ReadString();
                                                switch (num)
                                                {
                                                    case 0:
                                                        mr.Pilot = val;
                                                        break; 
                                                    default:
                                                        if (num <= mr.Members.Length)
                                                        {
                                                            mr.Members[num - 1].DN = val;
                                                        }
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (xr.NodeType == XmlNodeType.EndElement)
                        {
                            if (string.Compare(xr.Name, "i", true) == 0)
                            {
                                if (mr != null)
                                {
                                    if (!string.IsNullOrEmpty(mr.Pilot))
                                    {
                                        result.Add(mr);
                                    }
                                    mr = null;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
                LogUtil.Log("XmlPro.GetMultiDevSettings Error: {0}", ex.Message);
            }
            FindMeSettings = result;
            if (result != null) LogUtil.Log("XmlPro.GetMultiDevSettings count = {0}", result.Count);
            return result;
        }

        public UcMultiRing GetMultiDevSetting(string ext)
        {
            UcMultiRing result = null;
            if (FindMeSettings == null)
            {
                GetMultiDevSettings();
            }
            if (FindMeSettings != null)
            {
                foreach (UcMultiRing rings in FindMeSettings)
                {
                    if (string.Compare(ext, rings.Pilot, true) == 0)
                    {
                        result = rings;
                        break;
                    }
                }
            }
            if (result == null)
            {
                LogUtil.Log("XmlPro.GetMultiDevSetting({0}) - no setting found", ext);
            }
            else
            {
                LogUtil.Log("XmlPro.GetMultiDevSetting({0}): {1}", ext, result);
            }
            return result;
        }

        public List<UcSpeedDial> GetSpeedDialDestinations(List<int> bins)
        {
            List<UcSpeedDial> result = null;

            try
            {
                bool isPut = false;
                UcSpeedDial dial;
                string val;
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version='1.0' encoding='UTF-8'?><get><mb mb='1304'>");
                foreach (int bin in bins)
                {
                    sb.AppendFormat("<i i='{0}'><j j='0'><k k='0' /></j></i>", bin);
                }
                sb.Append("</mb></get>");
                string cmd = sb.ToString();
                string response = RetrieveData(cmd);
                int index = 0;

                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<UcSpeedDial>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        int.TryParse(val, out index);
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    val = xr.ReadString();
                                    if (val == null) val = string.Empty;
                                    dial = new UcSpeedDial(index, val);
                                    result.Add(dial);
                                }
                            }
                        }
                        else if (xr.NodeType == XmlNodeType.EndElement)
                        {
                            if (string.Compare(xr.Name, "i", true) == 0)
                            {
                                index++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool UpdateRingMembers(UcMultiRing phone)
        {
            bool success = false;
            string xml = phone.ToXml();
            string response = PutData("2063", xml);
            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }

        public bool UpdateSpeedDials(List<UcSpeedDial> speedbins)
        {
            bool success = false;

            StringBuilder sb = new StringBuilder();
            foreach (UcSpeedDial dial in speedbins)
            {
                sb.AppendFormat("<i i='{0}'><k k='0'>{1}</k></i>", dial.Index, SecurityElement.Escape(dial.Destination));
            }

            string xml = sb.ToString();
            string response = PutData("1304", xml);

            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }
        #endregion

        #region 1405 - Trunk Groups
        public List<UcTrunkGroup> GetTrunkGroups()
        {
            List<UcTrunkGroup> result = null;

            try
            {
                bool isPut = false;
                string val;
                int num, num2;
                UcTrunkGroup group;

                string response = GetColumnData("1405", 0);
                if (!string.IsNullOrEmpty(response))
                {
                    LastResponse = response;
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<UcTrunkGroup>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    if (result != null)
                                    {
                                        val = xr.GetAttribute("i");
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out num))
                                            {
                                                num++;
                                                val = xr.ReadString();
                                                if (!string.IsNullOrEmpty(val))
                                                {
                                                    if (int.TryParse(val, out num2))
                                                    {
                                                        if (num2 > 0)
                                                        {
                                                            group = null;
                                                            for (int i = 0; i < result.Count; i++)
                                                            {
                                                                if (result[i].GroupNum == num2)
                                                                {
                                                                    group = result[i];
                                                                    break;
                                                                }
                                                            }
                                                            if (group == null)
                                                            {
                                                                group = new UcTrunkGroup();
                                                                group.GroupNum = num2;
                                                                result.Add(group);
                                                            }
                                                            group.Trunks.Add(num);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }
        #endregion

        #region 1205 - Night Ring & Switching

        public int GetNightGroup(string ext)
        {
            int result = 0;
            UcExtDetails ucExt = GetExtension(ext);
            if (ucExt != null)
            {
                string value = GetValue("1205", ucExt.Index, 0, 0);
                if(!string.IsNullOrEmpty(value))
                {
                    int.TryParse(value, out result);
                }
            }
            return result;
        }

        public bool GetNightSwitching()
        {
            bool result = true;
            string value = GetValue("1201", 0, 0, 0);
            if (!string.IsNullOrEmpty(value))
            {
                result = value.Equals("1");
            }
            return result;
        }

        public int[] GetAllNightGroups()
        {
            int[] result = null;
            try
            {
                bool isPut = false;
                string val;
                int num;
                List<int> lst = null;

                string response = GetColumnData("1205", 0);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                lst = new List<int>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    val = xr.ReadString();
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            lst.Add(num);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (isPut && lst != null)
                {
                    result = lst.ToArray();
                    if (porthash != null && porthash.Count > 0)
                    {
                        UcExtDetails ext;
                        for (int i = 0; i < result.Length; i++)
                        {
                            if (porthash.ContainsKey(i))
                            {
                                ext = porthash[i];
                                ext.NightGroup = result[i];
                            }
                        }
                    }
                    else
                    {
                        LogUtil.Log("XmlPro.GetAllNightGroups: Extension dictionary is empty");
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }


        public bool PutNightGroup(UcExtDetails ext)
        {
            bool success = false;
            string val = PutValue("1205", ext.Index, 0, 0, ext.NightGroup.ToString());
            if (!string.IsNullOrEmpty(val)) success = !HasError(val);
            return success;
        }

        public int GetNightMode(int grp)
        {
            int result = 1;
            int[] settings = GetNightSettings();
            if (settings != null && grp > 0 && settings.Length >= grp)
            {
                result = settings[grp - 1];
            }
            return result;
        }

        public int[] GetNightSettings()
        {
            int[] result = null;
            try
            {
                bool isPut = false;
                string val;
                int num;
                List<int> lst = null;

                string response = GetColumnData("9301", 0);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                lst = new List<int>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    val = xr.ReadString();
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            lst.Add(num);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (isPut && lst != null)
                {
                    result = lst.ToArray();
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public List<string> GetNightLabels(int groupNum)
        {
            int grpNum = groupNum -1;
            List<string> resultList = new List<string>();
            try
            {
                bool isPut = false;
                string val;

                string response = GetRowData("1207", grpNum);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "j", true) == 0)
                                {
                                    val = xr.GetAttribute("j");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out grpNum))
                                        {
                                            val = xr.ReadString();
                                            resultList.Add(val);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return resultList;
        }

        public List<string> GetNightLabels(string ext)
        {
            List<string> result = null;
            int grp = GetNightGroup(ext);
            if (grp > 0)
            {
                result = GetNightLabels(grp);
            }
            return result;
        }

        public List<string>[] GetAllNightLabels()
        {
            List<string>[] result = null;
            int grp = 0;
            int idx;
            List<string> ring = null;

            try
            {
                bool isPut = false;
                string val;

                string response = GetData("1207");
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<string>[32];
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    ring = null;
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out grp))
                                        {
                                            ring = new List<string>();
                                            if (grp < result.Length)
                                            {
                                                result[grp] = ring;
                                            }
                                        }
                                    }
                                }
                                if (string.Compare(xr.Name, "j", true) == 0)
                                {
                                    val = xr.GetAttribute("j");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out idx))
                                        {
                                            val = xr.ReadString();
                                            if (ring != null) ring.Add(val);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool PutNightLabels(int groupNum, List<string> labels)
        {
            bool success = false;
            int grp = 0;
            if (groupNum > 0) grp = groupNum - 1;

            System.IO.StringWriter sw = new System.IO.StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            xw.WriteStartElement("i");
            xw.WriteAttributeString("i", grp.ToString());
            for (int i = 0; i < labels.Count; i++)
            {
                xw.WriteStartElement("j");
                xw.WriteAttributeString("j", i.ToString());
                xw.WriteString(labels[i]);
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            string xml = sw.ToString();
            string response = PutData("1207", xml);
            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }
        #endregion

        #region 2006 Extension Class Of Service
        public List<UcExtDetails> GetExtClassOfService()
        {
            int[] result = null;
            try
            {
                if (porthash == null || porthash.Count == 0)
                {
                    GetExtensions(false);
                }

                bool isPut = false;
                string val;
                int num;
                int cos = -1;
                List<int> lst = null;
                UcExtDetails ext = null;

                string response = GetData("2006");
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val) && int.TryParse(val, out cos))
                                    {
                                        if (lst == null) lst = new List<int>();
                                    }
                                }
                                else if (string.Compare(xr.Name, "j", true) == 0 && lst != null)
                                {
                                    val = xr.ReadString();
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            lst.Add(num);
                                        }
                                    }
                                }
                            }
                        }
                        else if (xr.NodeType == XmlNodeType.EndElement)
                        {
                            if (string.Compare(xr.Name, "i", true) == 0)
                            {
                                if (lst != null && cos >= 0)
                                {
                                    result = lst.ToArray();
                                    if (porthash != null && porthash.Count > 0)
                                    {
                                        if (porthash.ContainsKey(cos))
                                        {
                                            ext = porthash[cos];
                                            ext.CoS = result;
                                        }
                                    }
                                }
                                cos = -1;
                                lst = null;
                                ext = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return new List<UcExtDetails>(porthash.Values);
        }

        public UcExtDetails GetExtClassOfService(UcExtDetails ext)
        {
            try
            {
                bool isPut = false;
                string val;
                int num;
                int idx = -1;

                string response = GetRowData("2006", ext.Index);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "j", true) == 0)
                                {
                                    val = xr.GetAttribute("j");
                                    if (!string.IsNullOrEmpty(val) && int.TryParse(val, out idx))
                                    {
                                        val = xr.ReadString();
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out num))
                                            {
                                                ext.CoS[idx] = num;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return ext;
        }

        public bool PutExtClassOfService(UcExtDetails details)
        {
            bool success = false;

            string xml = details.To2006();
            string value = PutData("2006", xml);

            if (!string.IsNullOrEmpty(value))
            {
                success = !HasError(value);
            }
            return success;
        }
        #endregion

        #region 2007 & 2010 Class of Service Settings
        public List<UcCos> GetClassOfService()
        {
            List<UcCos> result = null;

            try
            {
                bool isPut = false;
                string val;
                int num;
                UcCos cos = null;

                string response = GetColumnData("2007", 0);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<UcCos>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    cos = null;
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            cos = new UcCos(num);
                                            result.Add(cos);
                                            val = xr.ReadString();
                                            if (!string.IsNullOrEmpty(val))
                                            {
                                                cos.CanNight = val.Equals("1");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                response = GetJData("2010", 3);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    cos = null;
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            for (int j = 0; j < result.Count; j++)
                                            {
                                                if (result[j].Index == num)
                                                {
                                                    cos = result[j];
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "j", true) == 0)
                                {
                                    if (cos != null)
                                    {
                                        val = xr.ReadString();
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            cos.CanPickup = val.Equals("1");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                response = GetJData("2013", 9);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    cos = null;
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            for (int j = 0; j < result.Count; j++)
                                            {
                                                if (result[j].Index == num)
                                                {
                                                    cos = result[j];
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "j", true) == 0)
                                {
                                    if (cos != null)
                                    {
                                        val = xr.ReadString();
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            cos.CanBarge = val.Equals("1");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }
        #endregion

        #region 2104 Extension Toll Restriction
        public List<UcExtDetails> GetExtTollRestriction()
        {
            int[] result = null;
            try
            {
                if (porthash == null || porthash.Count == 0)
                {
                    GetExtensions(false);
                }

                bool isPut = false;
                string val;
                int num;
                int cos = -1;
                List<int> lst = null;
                UcExtDetails ext = null;

                string response = GetData("2104");
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val) && int.TryParse(val, out cos))
                                    {
                                        if (lst == null) lst = new List<int>();
                                    }
                                }
                                else if (string.Compare(xr.Name, "j", true) == 0 && lst != null)
                                {
                                    val = xr.ReadString();
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            lst.Add(num);
                                        }
                                    }
                                }
                            }
                        }
                        else if (xr.NodeType == XmlNodeType.EndElement)
                        {
                            if (string.Compare(xr.Name, "i", true) == 0)
                            {
                                if (lst != null && cos >= 0)
                                {
                                    result = lst.ToArray();
                                    if (porthash != null && porthash.Count > 0)
                                    {
                                        if (porthash.ContainsKey(cos))
                                        {
                                            ext = porthash[cos];
                                            ext.TollRestriction = result;
                                        }
                                    }
                                }
                                cos = -1;
                                lst = null;
                                ext = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return new List<UcExtDetails>(porthash.Values);
        }

        public UcExtDetails GetExtTollRestriction(UcExtDetails ext)
        {
            try
            {
                bool isPut = false;
                string val;
                int num;
                int idx = -1;

                string response = GetRowData("2104", ext.Index);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "j", true) == 0)
                                {
                                    val = xr.GetAttribute("j");
                                    if (!string.IsNullOrEmpty(val) && int.TryParse(val, out idx))
                                    {
                                        val = xr.ReadString();
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out num))
                                            {
                                                ext.TollRestriction[idx] = num;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return ext;
        }

        public bool PutExtTollRestriction(UcExtDetails details)
        {
            bool success = false;

            string xml = details.To2104();
            string value = PutData("2104", xml);

            if (!string.IsNullOrEmpty(value))
            {
                success = !HasError(value);
            }
            return success;
        }
        #endregion

        #region 2105 Extension Toll Restricitions
        public List<ClassOfRestriction> GetTollRestrictions()
        {
            List<ClassOfRestriction> result = null;
            ClassOfRestriction cor = null;
            try
            {
                int idx, col;
                string val;
                bool isPut = false;

                string response = GetData("2105");
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<ClassOfRestriction>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out idx))
                                        {
                                            cor = new ClassOfRestriction(idx);
                                            result.Add(cor);
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0 && cor != null)
                                {
                                    val = xr.GetAttribute("k");
                                    if (!string.IsNullOrEmpty(val) && int.TryParse(val, out idx))
                                    {
                                        val = xr.ReadString();
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            switch (idx)
                                            {
                                                case 0:
                                                    cor.IntlRestrict = val.Equals("1");
                                                    break;
                                                case 1:
                                                    cor.IntlPermit = val.Equals("1");
                                                    break;
                                                case 3:
                                                    if (int.TryParse(val, out col))
                                                    {
                                                        cor.MaxDigitTable = col;
                                                    }
                                                    break;
                                                case 4:
                                                    cor.CommonPermit = val.Equals("1");
                                                    break;
                                                case 5:
                                                    cor.CommonRestrict = val.Equals("1");
                                                    break;
                                                case 6:
                                                    if (int.TryParse(val, out col)) cor.PermitCodeTable = col;
                                                    break;
                                                case 7:
                                                    if (int.TryParse(val, out col)) cor.RestrictionTable = col;
                                                    break;
                                                case 8:
                                                    cor.SpeedDialRestrict = val.Equals("1");
                                                    break;
                                                case 9:
                                                    cor.SpeedGrpRestrict = val.Equals("1");
                                                    break;
                                                case 10:
                                                    cor.IcmRestrict = val.Equals("1");
                                                    break;
                                                case 11:
                                                    cor.PbxRestrict = val.Equals("1");
                                                    break;
                                                case 12:
                                                    cor.TieRestrict = val.Equals("1");
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (xr.NodeType == XmlNodeType.EndElement)
                        {
                            cor = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool PutTollRestriction(ClassOfRestriction setting)
        {
            bool success = false;
            string xml = setting.ToXml();

            string response = PutData("2105", xml);

            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }
        #endregion

        #region 3103 Paging Zone List
        public List<UcPageZone> GetPaging()
        {
            List<UcPageZone> result = null;

            try
            {
                bool isPut = false;
                string val;
                int num;
                UcPageZone zone = null;
                string response = GetColumnData("3103", 0);

                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<UcPageZone>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            // zero based offset
                                            zone = new UcPageZone(num + 1);
                                            result.Add(zone);
                                            val = xr.ReadString();
                                            if (!string.IsNullOrEmpty(val))
                                            {
                                                zone.Name = val;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public List<UcPageZone> GetUsedZones()
        {
            List<UcPageZone> result = null;
            List<UcPageZone> allZones = GetPaging();

            if (allZones != null && allZones.Count > 0)
            {
                try
                {
                    bool isPut = false;
                    string val;
                    int num;

                    string response = GetColumnData("3102", 0);
                    if (!string.IsNullOrEmpty(response))
                    {
                        XmlTextReader xr = CreateReader(response);
                        isPut = false;
                        while (xr.Read())
                        {
                            if (xr.NodeType == XmlNodeType.Element)
                            {
                                if (string.Compare(xr.Name, "put", true) == 0)
                                {
                                    isPut = true;
                                    result = new List<UcPageZone>();
                                    UcPageZone local = new UcPageZone(0);
                                    local.Name = GetValue("3101", 0, 0, 0);
                                    result.Add(local);
                                }
                                else if (isPut)
                                {
                                    if (string.Compare(xr.Name, "i", true) == 0)
                                    {
                                        val = xr.ReadString();
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out num))
                                            {
                                                if (num > 0)
                                                {
                                                    foreach (UcPageZone zn in allZones)
                                                    {
                                                        if (zn.Zone == num)
                                                        {
                                                            if (!result.Contains(zn))
                                                            {
                                                                result.Add(zn);
                                                            }
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_lastEx = ex;
                }
            }
            return result;
        }

        public List<UcPageZone> GetPagingExternal()
        {
            List<UcPageZone> result = null;

            try
            {
                bool isPut = false;
                string val;
                int num;
                UcPageZone zone = null;
                string response = GetColumnData("3104", 0);

                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<UcPageZone>();
                            }
                            else if (isPut)
                            {
                                zone = null;
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    val = xr.ReadString();
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            if (num > 0)
                                            {
                                                for (int i = 0; i < result.Count; i++)
                                                {
                                                    if (result[i].Zone == num)
                                                    {
                                                        zone = result[i];
                                                        break;
                                                    }
                                                }
                                                if (zone == null)
                                                {
                                                    zone = new UcPageZone(num);
                                                    result.Add(zone);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            if (result != null && result.Count > 0)
            {
                // insert the aic station
                result.Insert(0, new UcPageZone(0));
            }
            return result;
        }

        public List<UcPageZone> GetPagingCombined()
        {
            List<UcPageZone> result = null;

            try
            {
                List<UcPageZone> extZone = GetPagingExternal();
                if (extZone != null && extZone.Count > 0)
                {
                    bool isPut = false;
                    string val;
                    int port, num;
                    UcPageZone zone = null;

                    string response = GetColumnData("3107", 0);
                    if (!string.IsNullOrEmpty(response))
                    {
                        XmlTextReader xr = CreateReader(response);
                        isPut = false;
                        while (xr.Read())
                        {
                            if (xr.NodeType == XmlNodeType.Element)
                            {
                                if (string.Compare(xr.Name, "put", true) == 0)
                                {
                                    isPut = true;
                                    result = new List<UcPageZone>();
                                }
                                else if (isPut)
                                {
                                    if (string.Compare(xr.Name, "i", true) == 0)
                                    {
                                        val = xr.GetAttribute("i");
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out num))
                                            {
                                                val = xr.ReadString();
                                                if (!string.IsNullOrEmpty(val))
                                                {
                                                    if (int.TryParse(val, out port))
                                                    {
                                                        if (port > 0)
                                                        {
                                                            for (int i = 0; i < extZone.Count; i++)
                                                            {
                                                                zone = extZone[i];
                                                                if (zone.Zone == num)
                                                                {
                                                                    result.Add(zone);
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }
        #endregion

        #region 2211 DID Translations
        public List<string> GetDIDList()
        {
            List<string> result = null;

            try
            {
                int j;
                string did, val;
                bool isPut;

                string response = GetColumnData("2211", 0);
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<string>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out j))
                                        {
                                            did = xr.ReadString();
                                            if (!string.IsNullOrEmpty(did))
                                            {
                                                result.Add(did);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public List<DidTranslation> GetDIDTranslations()
        {
            List<DidTranslation> result = null;
            DidTranslation did = null;

            try
            {
                int idx, num;
                string val;
                bool isPut;

                string response = GetData("2211");
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<DidTranslation>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out idx))
                                        {
                                            did = new DidTranslation(idx);
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0 && did != null)
                                {
                                    val = xr.GetAttribute("k");
                                    if (!string.IsNullOrEmpty(val) && int.TryParse(val, out idx))
                                    {
                                        val = xr.ReadString();
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            switch (idx)
                                            {
                                                case 0:
                                                    did.Number = val;
                                                    break;
                                                case 1:
                                                    did.Target = val;
                                                    break;
                                                case 2:
                                                    did.DidName = val;
                                                    break;
                                                case 3:
                                                    if (int.TryParse(val, out num))
                                                    {
                                                        did.TransferMode = (DidTransferModes)num;
                                                    }
                                                    break;
                                                case 4:
                                                    did.Transfer1 = val;
                                                    break;
                                                case 5:
                                                    did.Transfer2 = val;
                                                    break;
                                                case 6:
                                                    did.CallWaiting = val.Equals("1");
                                                    break;
                                                case 7:
                                                    if (int.TryParse(val, out num)) did.MaxCalls = num;
                                                    break;
                                                case 8:
                                                    if (int.TryParse(val, out num)) did.MusicSrc = (MoHSource)num;
                                                    break;
                                                case 9:
                                                    if (int.TryParse(val, out num)) did.AciPort = num;
                                                    break;
                                                case 10:
                                                    did.FallOverIRG = val.Equals("1");
                                                    break;
                                                case 12:
                                                    did.IDForMobile = val.Equals("1");
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (xr.NodeType == XmlNodeType.EndElement)
                        {
                            if (string.Compare(xr.Name, "i", true) == 0 && did != null)
                            {
                                if (!string.IsNullOrEmpty(did.Number))
                                {
                                    result.Add(did);
                                }
                                did = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool PutDIDTranslation(DidTranslation setting)
        {
            return PutDIDTranslation(setting, false);
        }

        public bool PutDIDTranslation(DidTranslation setting, bool allFields)
        {
            bool success = false;
            string xml = setting.ToXml(allFields);

            string response = PutData("2211", xml);

            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }
        #endregion

        #region 2210 DID Area Setup
        public List<DidAreaSetup> GetDIDAreas()
        {
            List<DidAreaSetup> result = null;
            DidAreaSetup area = null;

            try
            {
                int idx, num;
                string val;
                bool isPut;

                string response = GetData("2210");
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<DidAreaSetup>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out idx))
                                        {
                                            area = new DidAreaSetup(idx);
                                        }
                                    }
                                }
                                if (string.Compare(xr.Name, "k", true) == 0 && area != null)
                                {
                                    val = xr.GetAttribute("k");
                                    if (!string.IsNullOrEmpty(val) && int.TryParse(val, out idx))
                                    {
                                        val = xr.ReadString();
                                        if (!string.IsNullOrEmpty(val) && int.TryParse(val, out num))
                                        {
                                            switch (idx)
                                            {
                                                case 0:
                                                    area.FirstStart = num;
                                                    break;
                                                case 1:
                                                    area.FirstEnd = num;
                                                    break;
                                                case 2:
                                                    area.SecondStart = num;
                                                    break;
                                                case 3:
                                                    area.SecondEnd = num;
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }

                                }
                            }
                        }
                        else if (xr.NodeType == XmlNodeType.EndElement)
                        {
                            if (string.Compare(xr.Name, "i", true) == 0 && area != null)
                            {
                                if (area.FirstEnd > 0 || area.SecondEnd > 0)
                                {
                                    result.Add(area);
                                }
                                area = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool PutDIDArea(DidAreaSetup setup)
        {
            bool result = false;
            
            string xml = setup.ToXml();
            string response = PutData("2210", xml);

            if (!string.IsNullOrEmpty(response))
            {
                result = !HasError(response);
            }
            return result;
        }
        #endregion

        #region 2113 & 2119 Calling Party Number Mask
        public List<UcExtDetails> GetCallingPartyNumbers()
        {
            List<UcExtDetails> result = null;
            
            try
            {
                if (porthash == null || porthash.Count == 0)
                {
                    GetExtensions(false);
                }

                UcExtDetails ext;
                bool isPut = false;
                string val;
                int num;
                string table;

                for (int i = 0; i < 2; i++)
                {
                    if (i == 0) table = "2113";
                    else table = "2119";
                    string response = GetColumnData(table, 0);
                    if (!string.IsNullOrEmpty(response))
                    {
                        XmlTextReader xr = CreateReader(response);
                        isPut = false;
                        while (xr.Read())
                        {
                            if (xr.NodeType == XmlNodeType.Element)
                            {
                                if (string.Compare(xr.Name, "put", true) == 0)
                                {
                                    isPut = true;
                                    if (result == null) result = new List<UcExtDetails>();
                                }
                                else if (isPut)
                                {
                                    if (string.Compare(xr.Name, "i", true) == 0)
                                    {
                                        val = xr.GetAttribute("i");
                                        if (!string.IsNullOrEmpty(val) && int.TryParse(val, out num))
                                        {
                                            val = xr.ReadString();
                                            if (porthash.ContainsKey(num) && !string.IsNullOrEmpty(val))
                                            {
                                                ext = porthash[num];
                                                ext.CallingParty = val;
                                                if (!result.Contains(ext)) result.Add(ext);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool PutCallingParty(UcExtDetails ext)
        {
            bool success = false;
            string val = PutValue("2113", ext.Index, 0, 0, ext.CallingParty);
            if (!string.IsNullOrEmpty(val)) success = !HasError(val);
            if (success)
            {
                val = PutValue("2119", ext.Index, 0, 0, ext.CallingParty);
                if (!string.IsNullOrEmpty(val)) success = !HasError(val);
            }
            return success;
        }
        #endregion

        #region 2066 STUN & TURN
        public List<UcStunTurn> GetStunTurn()
        {
            List<UcStunTurn> result = null;

            try
            {
                bool isPut = false;
                string val;
                int num;
                UcStunTurn st = null;

                string response = GetData("2066");
                if (!string.IsNullOrEmpty(response))
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                                result = new List<UcStunTurn>();
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    st = null;
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out num))
                                        {
                                            st = new UcStunTurn(num);
                                            result.Add(st);
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (st != null)
                                    {
                                        val = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(val) && int.TryParse(val, out num))
                                        {
                                            val = xr.ReadString();
                                            if (!string.IsNullOrEmpty(val))
                                            {
                                                switch (num)
                                                {
                                                    case 0:
                                                        if (val.Equals("1"))
                                                        {
                                                            st.Type = SvrTypes.STUN;
                                                        }
                                                        else if (val.Equals("2"))
                                                        {
                                                            st.Type = SvrTypes.TURN;
                                                        }
                                                        break;
                                                    case 1:
                                                        st.Server = val;
                                                        break;
                                                    case 2:
                                                        st.Port = val;
                                                        break;
                                                    case 3:
                                                        st.Name = val;
                                                        break;
                                                    case 4:
                                                        st.Password = val;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }
            return result;
        }

        public bool PutStunTurn(UcStunTurn settings)
        {
            bool result = false;

            string xml = settings.ToXml();
            string response = PutData("2066", xml);

            if (!string.IsNullOrEmpty(response))
            {
                result = !HasError(response);
            }
            return result;
        }
        #endregion

        #region Admin Accounts 9002
        public List<AdminAccount> GetAdminAccounts()
        {
            List<AdminAccount> resultList = new List<AdminAccount>();
            int j,num;
            string val;
            AdminAccount account = null;
            bool isPut;
            AdminModes mode;

            string response = GetData("9002");
            if (!string.IsNullOrEmpty(response))
            {
                try
                {
                    XmlTextReader xr = CreateReader(response);
                    isPut = false;
                    while (xr.Read())
                    {
                        if (xr.NodeType == XmlNodeType.Element)
                        {
                            if (string.Compare(xr.Name, "put", true) == 0)
                            {
                                isPut = true;
                            }
                            else if (isPut)
                            {
                                if (string.Compare(xr.Name, "i", true) == 0)
                                {
                                    account = null;
                                    val = xr.GetAttribute("i");
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (int.TryParse(val, out j))
                                        {
                                            account = new AdminAccount(j);
                                        }
                                    }
                                }
                                else if (string.Compare(xr.Name, "k", true) == 0)
                                {
                                    if (account != null)
                                    {
                                        val = xr.GetAttribute("k");
                                        if (!string.IsNullOrEmpty(val))
                                        {
                                            if (int.TryParse(val, out j))
                                            {
                                                val = xr.ReadString();
                                                if (!string.IsNullOrEmpty(val))
                                                {
                                                    switch(j)
                                                    {
                                                        case 0:
                                                            account.Name = val;
                                                            resultList.Add(account);
                                                            break;
                                                        case 1:
                                                            account.Password = val;
                                                            break;
                                                        case 2:
                                                            if (int.TryParse(val, out num))
                                                            {
                                                                mode = (AdminModes)num;
                                                                account.Mode = mode;
                                                            }
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_lastEx = ex;
                }
            }
            return resultList;
        }

        public bool PutAdminAccount(AdminAccount account)
        {
            bool success = false;
            string xml = account.ToXml();
            string response = PutData("9002", xml);
            if (!string.IsNullOrEmpty(response))
            {
                success = !HasError(response);
            }
            return success;
        }
        #endregion

        #region 9056 NTP
        public NTPSetup GetNTP()
        {
            NTPSetup result = null;

            int j;
            string val;
            bool isPut = false;
            string response = GetData("9056");
            if (!string.IsNullOrEmpty(response))
            {
                XmlTextReader xr = CreateReader(response);
                isPut = false;
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        if (string.Compare(xr.Name, "put", true) == 0)
                        {
                            isPut = true;
                            result = new NTPSetup();
                        }
                        else if (isPut)
                        {
                            if (string.Compare(xr.Name, "k", true) == 0)
                            {
                                val = xr.GetAttribute("k");
                                if (!string.IsNullOrEmpty(val) && int.TryParse(val, out j))
                                {
                                    val = xr.ReadString();
                                    if (!string.IsNullOrEmpty(val))
                                    {
                                        if (j == 0)
                                        {
                                            result.Enabled = val.Equals("1");
                                        }
                                        else if(j == 1)
                                        {
                                            result.Server = val;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        public bool PutNTP(NTPSetup settings)
        {
            bool result = false;

            string xml = settings.ToXml();
            string response = PutData("9056", xml);

            if (!string.IsNullOrEmpty(response))
            {
                result = !HasError(response);
            }
            return result;
        }

        public bool PutSystemTime(DateTime date)
        {
            SystemTime st = new SystemTime(date);
            return PutSystemTime(st);
        }

        public bool PutSystemTime(SystemTime sysTime)
        {
            bool result = false;

            string xml = sysTime.ToXml();
            string response = PutData("1001", xml);

            if (!string.IsNullOrEmpty(response))
            {
                result = !HasError(response);
            }
            return result;
        }

        public SystemTime GetSystemTime()
        {
            SystemTime result = new SystemTime(DateTime.Now);

            int j, val;
            int year = result.Year;
            int mon = result.Month;
            int day = result.Day;
            int week = result.DayOfWeek;
            int hr = result.Hour;
            int min = result.Minute;
            int sec = result.Second;
            string data;
            bool isPut = false;
            string response = GetData("1001");
            if (!string.IsNullOrEmpty(response))
            {
                XmlTextReader xr = CreateReader(response);
                isPut = false;
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        if (string.Compare(xr.Name, "put", true) == 0)
                        {
                            isPut = true;
                        }
                        else if (isPut)
                        {
                            if (string.Compare(xr.Name, "k", true) == 0)
                            {
                                data = xr.GetAttribute("k");
                                if (!string.IsNullOrEmpty(data) && int.TryParse(data, out j))
                                {
                                    data = xr.ReadString();
                                    if (!string.IsNullOrEmpty(data))
                                    {
                                        if (int.TryParse(data, out val))
                                        {
                                            switch (j)
                                            {
                                                case 0:
                                                    year = val;
                                                    break;
                                                case 1:
                                                    mon = val;
                                                    break;
                                                case 2:
                                                    day = val;
                                                    break;
                                                case 3:
                                                    week = val;
                                                    break;
                                                case 4:
                                                    hr = val;
                                                    break;
                                                case 5:
                                                    min = val;
                                                    break;
                                                case 6:
                                                    sec = val;
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (isPut)
            {
                result.Year = year;
                result.Month = mon;
                result.Day = day;
                result.DayOfWeek = week;
                result.Hour = hr;
                result.Minute = min;
                result.Second = sec;
            }
            return result;
        }
        #endregion

        #region 1024 Daylight Savings Time
        public DSTSettings GetDST()
        {
            DSTSettings result = null;

            int j, val;
            string data;
            bool isPut = false;
            string response = GetData("1024");
            if (!string.IsNullOrEmpty(response))
            {
                XmlTextReader xr = CreateReader(response);
                isPut = false;
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        if (string.Compare(xr.Name, "put", true) == 0)
                        {
                            isPut = true;
                            result = new DSTSettings();
                        }
                        else if (isPut)
                        {
                            if (string.Compare(xr.Name, "k", true) == 0)
                            {
                                data = xr.GetAttribute("k");
                                if (!string.IsNullOrEmpty(data) && int.TryParse(data, out j))
                                {
                                    data = xr.ReadString();
                                    if (!string.IsNullOrEmpty(data))
                                    {
                                        if (j < 2)
                                        {
                                            if (j == 0)
                                            {
                                                result.Enabled = data.Equals("1");
                                            }
                                            else
                                            {
                                                result.SwitchingTime = data;
                                            }
                                        }
                                        else if (int.TryParse(data, out val))
                                        {
                                            switch (j)
                                            {
                                                case 2:
                                                    result.StartingMonth = val;
                                                    break;
                                                case 3:
                                                    result.StartingWeek = val;
                                                    break;
                                                case 4:
                                                    result.StartingDay = val;
                                                    break;
                                                case 5:
                                                    result.EndingMonth = val;
                                                    break;
                                                case 6:
                                                    result.EndingWeek = val;
                                                    break;
                                                case 7:
                                                    result.EndingDay = val;
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        public bool PutDST(DSTSettings settings)
        {
            bool result = false;

            string xml = settings.ToXml();
            string response = PutData("1024", xml);

            if (!string.IsNullOrEmpty(response))
            {
                result = !HasError(response);
            }
            return result;
        }
        #endregion

        #region Parser methods
        /// <summary>
        /// Populates a button definition list using the XML reader
        /// </summary>
        /// <param name="result">list definition to populate</param>
        /// <param name="xr">parser to work with</param>
        public List<UcButtonDef> ParseButtonDefintions(List<UcButtonDef> result, XmlTextReader xr)
        {
            UcButtonDef btn = null;
            try
            {
                int j = -1;
                string typeOne = string.Empty, typeTwo = string.Empty;

                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        string temp;
                        if (string.Compare(xr.Name, "j", true) == 0)
                        {
                            temp = xr.GetAttribute("j");
                            if (!string.IsNullOrEmpty(temp))
                            {
                                if (!int.TryParse(temp, out j))
                                {
                                    j = -1;
                                }
                                else
                                {
                                    typeOne = "00"; // default value
                                    typeTwo = string.Empty;
                                }
                            }
                        }
                        else if (string.Compare(xr.Name, "k", true) == 0)
                        {
                            temp = xr.GetAttribute("k");
                            if (!string.IsNullOrEmpty(temp))
                            {
                                if (temp.Equals("0"))
                                {
                                    typeOne = xr.ReadString();
                                }
                                else if (temp.Equals("1"))
                                {
                                    typeTwo = xr.ReadString();
                                }
                            }
                        }
                    }
                    else if (xr.NodeType == XmlNodeType.EndElement)
                    {
                        if (string.Compare(xr.Name, "j", true) == 0)
                        {
                            if (j >= 0)
                            {
                                btn = new UcButtonDef(j, typeOne, typeTwo);
                                result.Add(btn);
                            }
                        }
                        else if (string.Compare(xr.Name, "mb", true) == 0)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }

            return result;
        }

        public List<UcButtonDef> ParseButtonLabels(List<UcButtonDef> buttons, XmlTextReader xr)
        {
            UcButtonDef btn = null;

            try
            {
                int j = -1;

                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        string temp;
                        if (string.Compare(xr.Name, "j", true) == 0)
                        {
                            temp = xr.GetAttribute("j");
                            if (!string.IsNullOrEmpty(temp))
                            {
                                if (int.TryParse(temp, out j))
                                {
                                    for (int i = 0; i < buttons.Count; i++)
                                    {
                                        if (buttons[i].ButtonNo == j)
                                        {
                                            btn = buttons[i];
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else if (string.Compare(xr.Name, "k", true) == 0 && btn != null)
                        {
                            temp = xr.GetAttribute("k");
                            if (!string.IsNullOrEmpty(temp))
                            {
                                if (temp.Equals("0"))
                                {
                                    temp = xr.ReadString();
                                    if (!string.IsNullOrEmpty(temp))
                                    {
                                        btn.Label = temp;
                                    }
                                }
                            }
                        }
                    }
                    else if (xr.NodeType == XmlNodeType.EndElement)
                    {
                        if (string.Compare(xr.Name, "mb", true) == 0)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }

            return buttons;
        }

        public bool ParseVirtualRinging(List<UcButtonDef> buttons, XmlTextReader xr)
        {
            bool ringing = false;

            try
            {
                UcButtonDef btn = null;
                int j = -1;
                int k;
                string val = string.Empty;
                string data = string.Empty;

                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        string temp;
                        if (string.Compare(xr.Name, "j", true) == 0)
                        {
                            btn = null;
                            temp = xr.GetAttribute("j");
                            if (!string.IsNullOrEmpty(temp))
                            {
                                if (!int.TryParse(temp, out j))
                                {
                                    j = -1;
                                }
                            }
                            else
                            {
                                j++;
                            }
                            if (j >= 0 && j < buttons.Count)
                            {
                                btn = buttons[j];
                            }
                        }
                        else if (string.Compare(xr.Name, "k", true) == 0 && btn != null)
                        {
                            temp = xr.GetAttribute("k");
                            if (!string.IsNullOrEmpty(temp))
                            {
                                if (int.TryParse(temp, out k))
                                {
                                    if (k >= 0 && k < 8)
                                    {
                                        temp = xr.ReadString();
                                        if (!string.IsNullOrEmpty(temp))
                                        {
                                            btn.VERing[k] = temp.Equals("1");
                                            ringing = true;
                                        }
                                        else
                                        {
                                            btn.VERing[k] = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (xr.NodeType == XmlNodeType.EndElement)
                    {
                        if (string.Compare(xr.Name, "mb", true) == 0)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }

            return ringing;
        }

        public bool ParseDelayRinging(List<UcButtonDef> buttons, XmlTextReader xr)
        {
            bool ringing = false;

            try
            {
                UcButtonDef btn = null;
                int j = -1;
                int k;
                string val = string.Empty;
                string data = string.Empty;

                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element)
                    {
                        string temp;
                        if (string.Compare(xr.Name, "j", true) == 0)
                        {
                            btn = null;
                            temp = xr.GetAttribute("j");
                            if (!string.IsNullOrEmpty(temp))
                            {
                                if (!int.TryParse(temp, out j))
                                {
                                    j = -1;
                                }
                            }
                            else
                            {
                                j++;
                            }
                            if (j >= 0 && j < buttons.Count)
                            {
                                btn = buttons[j];
                            }
                        }
                        else if (string.Compare(xr.Name, "k", true) == 0 && btn != null)
                        {
                            temp = xr.GetAttribute("k");
                            if (!string.IsNullOrEmpty(temp))
                            {
                                if (int.TryParse(temp, out k))
                                {
                                    if (k >= 0 && k < 8)
                                    {
                                        temp = xr.ReadString();
                                        if (!string.IsNullOrEmpty(temp))
                                        {
                                            btn.DelayRing[k] = temp.Equals("1");
                                            ringing = true;
                                        }
                                        else
                                        {
                                            btn.DelayRing[k] = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (xr.NodeType == XmlNodeType.EndElement)
                    {
                        if (string.Compare(xr.Name, "mb", true) == 0)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_lastEx = ex;
            }

            return ringing;
        }
        #endregion
    }
}
