/*
 * Names phone device kinds as long-valued enum members nested in a class.
 */
namespace PhoneDeviceKindNameSpace
{
    public class PhoneDeviceKindClass
    {        
        public enum PhoneDeviceKindSet : long
        {
            PHONE = 0,
            FAX = 1,
            CELLULAR = 2,
            /// <summary>
            /// Numbered 9, not 3, so values 3 through 8 have no name.
            /// </summary>
            UNKOWN_DEVICE = 9
        } 
    }
}
