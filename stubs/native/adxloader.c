/*
 * Stand-in for AdxLoader.dll, the loader that registers the Outlook add-in (037) with Outlook.
 * Outlook is a host program that is not rebuilt here, so there is nothing to register it with:
 * 060 CustomInstaller's DllRegister (Commit with /AddIn) and DllUnregister (Uninstall with /AddIn)
 * only report the call on stderr. The build copies bin/libadxloader.so to bin/adxloader.dll, the
 * file the installer looks for in its folder; CustomInstaller.dll.config maps the DllImport to it.
 */
#include <stdio.h>

void DllRegister(void)
{
	fprintf(stderr, "adxloader stand-in: DllRegister\n");
}

void DllUnregister(void)
{
	fprintf(stderr, "adxloader stand-in: DllUnregister\n");
}
