/*
 * Declares the license service contract: reading a hardware id, registering and validating keys,
 * checking and removing licenses and clients by serial and activation code, and listing licenses,
 * with registration outcomes returned as RegisterResponses.
 */
namespace Licensing
{
	public enum RegisterResponses
	{
		Success		= 0,
		InvalidKey	= 1,
		InvalidServer	= 2,
		NoSeats		= 3,
		WebError	= 4,
		UnableToPerformUpgrade	= 5,
		LicenseAlreadyRegistered	= 6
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
