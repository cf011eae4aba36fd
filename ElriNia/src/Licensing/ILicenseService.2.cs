/*
 * Defines the license service contract and its result codes: registering and validating keys,
 * checking and removing licenses or clients by serial and activation code, and listing all
 * licenses.
 */
namespace Licensing
{
	/// <summary>
	/// RegisterKey and ValidateKey report their outcome through these codes.
	/// </summary>
	public enum RegisterResponses
	{
		Success,    //hw id and lic key are ok and can be used
		InvalidKey, //the hw id or lic key is invalid and can not be used
		InvalidServer, //the live hw id is invalid and can not be used
		NoSeats, //Too many clients are actively using that license key
		WebError //could not connect to the web server
	}

	public interface ILicenseService
	{
        string GetHardwareId();
		RegisterResponses RegisterKey(string hwId, string serial, string part, string prodCode, uint actCode);
        RegisterResponses ValidateKey(ClientKey key);

		bool HasLicense(string serial, uint actCode);
        bool HasClient(string serial, uint actCode, string clientId);
        
        bool RemoveLicense(string serial, uint actCode);
        bool RemoveClient(string serial, uint actCode, ClientKey client);

		LicenseKey[] GetLicenses();
	}
}
