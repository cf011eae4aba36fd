using System;

namespace ElriNia
{
    /// <summary>
    /// Model the error from using the XmlValidator.Validate() function
    /// </summary>
    [Serializable]
    public class XmlErrorDetails
    {
        private XmlErrors _error;
        /// <summary>
        /// I, J and K start at 0. This class itself uses them only in ToString.
        /// </summary>
        private int _i, _j, _k;

        /// <summary>
        /// The error itself
        /// </summary>
        public XmlErrors Error
        {
            get { return _error; }
            set { _error = value; }
        }

        /// <summary>
        /// Special use field
        /// </summary>
        public int I
        {
            get { return _i; }
            set { _i = value; }
        }

        /// <summary>
        /// Special use field
        /// </summary>
        public int J
        {
            get { return _j; }
            set { _j = value; }
        }

        /// <summary>
        /// Special use field
        /// </summary>
        public int K
        {
            get { return _k; }
            set { _k = value; }
        }

        /// <summary>
        /// The parameterless constructor gives NoError, with I, J and K at 0.
        /// </summary>
        public XmlErrorDetails() : this(XmlErrors.NoError)
        { }

        /// <summary>
        /// Primary CTOR for type
        /// </summary>
        /// <param name="err">The error type</param>
        public XmlErrorDetails(XmlErrors err)
        {
            Error = err;
            I = 0;
            J = 0;
            K = 0;
        }

        /// <summary>
        /// For debugging
        /// </summary>
        public override string ToString()
        {
            // This writes Error, then "I=", "J=" and "K=" with their values, such as "... I=0 J=0
            // K=0".
            return string.Format("{0} I={1} J={2} K={3}", Error, I, J, K);
        }
    }//XmlErrorDetails
}
