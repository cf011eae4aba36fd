/*
 * Stand-in for TcpComPro.dll, the PBX licence service client of 069 ElriNia.PbxLicenseClient.
 * The PBX and its licence service are not here, so every request is refused: no licence of the
 * type is available (TcpComPro error -1), nothing is returned, and no hardware key is known.
 */
#include <stddef.h>

#define NO_LICENSE (-1)

int TcpComPro(int requestType, int registerNo, const char *applicationCode, const char *serverIP,
              int serverPort, const char *deviceType, const char *deviceNo, int *retData, char *licenseCode)
{
	if (retData != NULL)
		*retData = 0;
	if (licenseCode != NULL)
		licenseCode[0] = 0;
	return NO_LICENSE;
}

const char *GetHWKeyCode(void)
{
	return NULL;
}
