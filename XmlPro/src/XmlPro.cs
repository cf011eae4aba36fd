using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using System.Net;


namespace XmlPro
{
    /// <summary>
    /// Set Address, Username and Password before calling Read. Each call overwrites RawRxData and
    /// ResponseData with its own result.
    /// </summary>
    public class XmlPro
    {
        #region Class Properties

        public string Address
        {
            set
            {
                _address = value;
            }
        }


        /// <summary>
        /// The message from the most recent failure, from either the HTTP layer or XML parsing.
        /// </summary>
        public string LastError
        {
            get
            {
                return _lastError;
            }
        }


        public string Password
        {
            set
            {
                _password = value;
            }
        }


        /// <summary>
        /// Returns complete xml structure from response (full xml document).
        /// </summary>
        public string RawRxData
        {
            get
            {
                return _responseXml;
            }
        }


        /// <summary>
        /// Returns only the requested value from the serviced request.
        /// </summary>
        public string ResponseData
        {
            get
            {
                return _responseData;
            }
        }


        public string Username
        {
            set
            {
                _username = value;
            }
        }

        #endregion


        #region Class Methods

        /// <summary>
        /// Method is used to request a value from the radio via the xml server.
        /// </summary>
        public bool Read(string mb, string si, string sj, string sk)
        {
            bool returnFlag = false;


            try
            {
                // Create a web request
                WebRequest wrObject = WebRequest.Create("http://" + _address + "/dbms.xml");

                // Set user credentials
                wrObject.Credentials = new NetworkCredential(_username, _password);
                wrObject.PreAuthenticate = true;


                // HTTP POST REQUEST
                wrObject.Method = "POST";

                // Construct request body
                string xmlString = "<get>" +
                    "<mb mb='" + mb + "'>," +
                    "<i i='" + si + "'>" +
                    "<j j='" + sj + "'>" +
                    "<k k='" + sk + "'/>" +
                    "</j>" +
                    "</i>" +
                    "</mb>" +
                    "</get>";

                // Convert string into a byte array
                Byte[] byteArray = Encoding.UTF8.GetBytes(xmlString);

                // The charset must agree with the Encoding.UTF8 bytes sent.
                wrObject.ContentType = "text/xml;charset=" + "\"" + "utf-8" + "\"";
                // Must match the exact number of bytes written below and be set before the request
                // stream is opened. UTF-8 makes it differ from xmlString.Length for non-ASCII
                // input.
                wrObject.ContentLength = byteArray.Length;

                // Request a connection stream for writing
                using (Stream writer = wrObject.GetRequestStream())
                {
                    // Write POST Request data using byte array
                    writer.Write(byteArray, 0, byteArray.Length);
                }

                try
                {
                    // Get the response streem
                    using (WebResponse wrReply = wrObject.GetResponse())
                    {
                        using (Stream responseStream = wrReply.GetResponseStream())
                        {
                            // Setup the readout of the result
                            using (StreamReader sr = new StreamReader(responseStream))
                            {
                                _responseXml = sr.ReadToEnd();
                                // The raw body is stored before parsing, so RawRxData holds the
                                // reply even when parsing fails.
                                returnFlag = ParseResponse();
                            }
                        }
                    }
                }
                catch (WebException ex)
                {
                    using (WebResponse errorResponse = ex.Response)
                    using (StreamReader reader = new StreamReader(errorResponse.GetResponseStream()))
                    {
                        // An HTTP error status ends up here; the status text becomes LastError and
                        // Read returns false.
                        _lastError = ((HttpWebResponse)errorResponse).StatusDescription;
                    }
                }

            }
            catch (Exception ex)
            {
                // Connection, request-stream and other failures land here. LastError is only set
                // on failure and never cleared, so after a successful call it may still describe
                // an earlier one.
                _lastError = ex.Message;
                returnFlag = false;
            }


            return returnFlag;
        }


        /// <summary>
        /// Returns true only when the reply loads as XML and holds the put/mb/i/j/k node. That
        /// node's text becomes ResponseData.
        /// </summary>
        private bool ParseResponse()
        {
            bool returnFlag = false;

            XmlDocument xmlDoc = null;
            XmlNode xmlNode = null;


            // Initialize the response data
            _responseData = string.Empty;

            try
            {
                // Create the document from the response
                xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(_responseXml);

                // Grab a copy of xml data
                xmlNode = xmlDoc.SelectSingleNode("put/mb/i/j/k");

                // See if there is any datum to look at (if the request got serviced correctly)
                if (xmlNode != null)
                {
                    returnFlag = true;
                    _responseData = xmlNode.InnerText;
                }
            }
            catch (Exception ex)
            {
                returnFlag = false;
                _lastError = ex.Message;
            }


            return returnFlag;
        }

        #endregion


        #region Private Variables

        private string _address = string.Empty;

        private string _lastError = string.Empty;

        private string _password = string.Empty;

        private string _responseData = string.Empty;

        private string _responseXml = string.Empty;

        private string _username = string.Empty;

        #endregion
    }
}
