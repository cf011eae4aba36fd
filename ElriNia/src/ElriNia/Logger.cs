/*
 * Makes the base log utility available in this namespace; the subclass adds nothing beyond a
 * constructor that calls the base one.
 */
namespace ElriNia {

    public class Logger : TorvoTix.UdpEvent.LogUtil {
        public Logger() : base() {
        }
    }
}
