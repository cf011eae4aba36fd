/*
 * Client is settable, so a form can receive its ICtiClient after construction.
 */
namespace CtiClientCommon
{
    public interface IPhoneForm
    {
        ICtiClient Client { get; set; }
        void SetAddOns(bool opt16, bool dss60);
        void Shutdown();
    }
}
