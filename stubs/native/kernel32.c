/*
 * Stand-in for the kernel32.dll calls of 069 Licensing.APIWrap (used by Firmware to read a disk
 * serial number through the SCSI miniport). CreateFile opens a path of this machine (a Windows
 * device name such as \\.\SCSI0: does not exist here, so it fails as on a machine without that
 * device), CloseHandle closes it, and DeviceIoControl answers that the handle is no device that
 * takes the control code. Other helpers add the calls their parts make at the end of this file.
 */
#include <fcntl.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define GENERIC_READ 0x80000000u
#define GENERIC_WRITE 0x40000000u
#define CREATE_NEW 1
#define CREATE_ALWAYS 2
#define OPEN_EXISTING 3
#define OPEN_ALWAYS 4
#define TRUNCATE_EXISTING 5
#define INVALID_HANDLE ((intptr_t)-1)

/* UTF-16 to UTF-8, with '\' turned into '/'. */
static char *utf8_path(const uint16_t *w)
{
	size_t n = 0;
	while (w[n])
		n++;
	char *s = malloc(n * 3 + 1), *p = s;
	if (s == NULL)
		return NULL;
	for (size_t i = 0; i < n; i++) {
		unsigned c = w[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000)
			c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
		if (c == '\\')
			c = '/';
		if (c < 0x80) {
			*p++ = (char)c;
		} else if (c < 0x800) {
			*p++ = (char)(0xC0 | (c >> 6));
			*p++ = (char)(0x80 | (c & 0x3F));
		} else if (c < 0x10000) {
			*p++ = (char)(0xE0 | (c >> 12));
			*p++ = (char)(0x80 | ((c >> 6) & 0x3F));
			*p++ = (char)(0x80 | (c & 0x3F));
		} else {
			*p++ = (char)(0xF0 | (c >> 18));
			*p++ = (char)(0x80 | ((c >> 12) & 0x3F));
			*p++ = (char)(0x80 | ((c >> 6) & 0x3F));
			*p++ = (char)(0x80 | (c & 0x3F));
		}
	}
	*p = 0;
	return s;
}

intptr_t CreateFile(const uint16_t *name, uint32_t access, int share, void *security, int disposition, int flags, intptr_t templ)
{
	if (name == NULL)
		return INVALID_HANDLE;
	/* Windows device names (\\.\NAME) have no counterpart here. */
	if (name[0] == '\\' && name[1] == '\\' && name[2] == '.' && name[3] == '\\')
		return INVALID_HANDLE;
	char *path = utf8_path(name);
	if (path == NULL)
		return INVALID_HANDLE;
	int mode = (access & GENERIC_READ) && (access & GENERIC_WRITE) ? O_RDWR : (access & GENERIC_WRITE) ? O_WRONLY : O_RDONLY;
	switch (disposition) {
	case CREATE_NEW: mode |= O_CREAT | O_EXCL; break;
	case CREATE_ALWAYS: mode |= O_CREAT | O_TRUNC; break;
	case OPEN_ALWAYS: mode |= O_CREAT; break;
	case TRUNCATE_EXISTING: mode |= O_TRUNC; break;
	default: break;
	}
	int fd = open(path, mode, 0644);
	free(path);
	return fd < 0 ? INVALID_HANDLE : fd;
}

int CloseHandle(intptr_t handle)
{
	return handle >= 0 && close((int)handle) == 0;
}

int DeviceIoControl(intptr_t handle, int code, void *in, int inSize, void *out, int outSize, int *returned, void *overlapped)
{
	if (returned != NULL)
		*returned = 0;
	return 0;
}

/* --- Added for 044 CrmPlugin (DSApi.Start reads OpenAPI.ini): GetPrivateProfileStringA and
 * GetPrivateProfileIntA, ANSI paths and strings. "key=value" is found in "[section]", names
 * matched without case, blanks around names and values dropped. --- */
#include <ctype.h>
#include <stdio.h>
#include <strings.h>

/* Copies the value into val and returns 1, or 0 when the file, section or key is missing. */
static int a2_ini_find(const char *sec, const char *key, const char *file, char *val, size_t n)
{
	char line[1024];
	int insec = 0, found = 0;
	FILE *f = file ? fopen(file, "r") : NULL;
	if (!f)
		return 0;
	while (!found && fgets(line, sizeof line, f)) {
		char *s = line, *e, *eq;
		while (isspace((unsigned char)*s))
			s++;
		e = s + strlen(s);
		while (e > s && isspace((unsigned char)e[-1]))
			*--e = 0;
		if (*s == '[') {
			char *r = strchr(s, ']');
			if (r)
				*r = 0;
			insec = strcasecmp(s + 1, sec) == 0;
		} else if (insec && *s != ';' && (eq = strchr(s, '='))) {
			char *k = eq;
			while (k > s && isspace((unsigned char)k[-1]))
				k--;
			*k = 0;
			if (strcasecmp(s, key) == 0) {
				char *v = eq + 1;
				while (isspace((unsigned char)*v))
					v++;
				snprintf(val, n, "%s", v);
				found = 1;
			}
		}
	}
	fclose(f);
	return found;
}

/* The value, or the default when absent, in ret (at most size-1 bytes and a NUL); returns the
 * bytes copied without the NUL. */
int GetPrivateProfileStringA(const char *sec, const char *key, const char *def, char *ret, int size, const char *file)
{
	char val[1024];
	size_t len;
	if (size <= 0)
		return 0;
	if (!a2_ini_find(sec, key, file, val, sizeof val))
		snprintf(val, sizeof val, "%s", def ? def : "");
	len = strlen(val);
	if (len > (size_t)size - 1)
		len = size - 1;
	memcpy(ret, val, len);
	ret[len] = 0;
	return (int)len;
}

/* The value's leading decimal number (0 when it has none), or the default when absent. */
int GetPrivateProfileIntA(const char *sec, const char *key, int def, const char *file)
{
	char val[1024];
	if (!a2_ini_find(sec, key, file, val, sizeof val))
		return def;
	return (int)strtol(val, NULL, 10);
}

/* GlobalAddAtom/GlobalDeleteAtom: called by 042 frmCPhoneBot to make the id of its dial hot key.
 * A process-wide string atom table: equal names (case-insensitive) share one atom from 0xC000
 * up and count their references; deleting the last reference frees the slot. As in Win32,
 * GlobalAddAtom returns 0 on failure and GlobalDeleteAtom returns 0 on success. */
#include <strings.h>
#define ATOM_BASE 0xC000
#define ATOM_MAX 256
static char *atom_names[ATOM_MAX];
static int atom_refs[ATOM_MAX];
uint16_t GlobalAddAtomA(const char *name)
{
	int i, free_slot = -1;
	if (name == NULL || *name == '\0' || strlen(name) > 255)
		return 0;
	for (i = 0; i < ATOM_MAX; i++) {
		if (atom_names[i] != NULL && strcasecmp(atom_names[i], name) == 0) {
			atom_refs[i]++;
			return (uint16_t)(ATOM_BASE + i);
		}
		if (atom_names[i] == NULL && free_slot < 0)
			free_slot = i;
	}
	if (free_slot < 0 || (atom_names[free_slot] = strdup(name)) == NULL)
		return 0;
	atom_refs[free_slot] = 1;
	return (uint16_t)(ATOM_BASE + free_slot);
}
uint16_t GlobalAddAtom(const char *name) { return GlobalAddAtomA(name); }
uint16_t GlobalDeleteAtom(uint16_t atom)
{
	int i = (int)atom - ATOM_BASE;
	if (i < 0 || i >= ATOM_MAX || atom_names[i] == NULL)
		return atom;
	if (--atom_refs[i] == 0) {
		free(atom_names[i]);
		atom_names[i] = NULL;
	}
	return 0;
}
