/* Stand-in for the native hotkey library HKDetect.dll (HKDetectLibrary.cs), built by the test build
 * where the real DLL can't be loaded (tests/Meltazo.Tests.csproj); Windows keeps the real DLL.
 * It keeps the hotkeys per endpoint and task in memory and answers get/set/unbind from them.
 * Capturing real global key presses is the host's work, so it never calls back a key press.
 * Layouts match HKDetectLibrary.cs: endpoint IDs are UTF-16 (LPWStr) strings. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define S_OK 0
#define S_FALSE 1
#define E_INVALIDARG ((int32_t)0x80070057)
#define E_OUTOFMEMORY ((int32_t)0x8007000E)
#define HR_HOTKEY_ALREADY_REGISTERED 0x80070581u /* HRESULT_FROM_WIN32(ERROR_HOTKEY_ALREADY_REGISTERED) */

typedef struct
{
	uint32_t nTaskID;
	uint32_t nRunTimeUniqueTaskID;
	uint32_t nModifiers;
	uint32_t nVirtKey;
	uint32_t nEnableKey;
	uint32_t nRegisterResult;
	uint16_t *szEPID;
} CTHOTKEY;

typedef struct
{
	uint32_t dwCount;
	CTHOTKEY *pCTHotkeyArray;
} CTHOTKEYCOLLECTION;

typedef int32_t (*CTHotkeyCallback)(int32_t eEvent, CTHOTKEY *pCTHotkey, int32_t lpClientData);

static CTHOTKEY *table = NULL; /* one entry per endpoint and task */
static uint32_t count = 0;
static uint32_t nextUniqueID = 1;
static CTHotkeyCallback callback = NULL; /* kept for the host's key presses */
static int32_t clientData = 0;

static size_t u16len(const uint16_t *s)
{
	size_t n = 0;
	while (s[n])
		n++;
	return n;
}

static uint16_t *u16dup(const uint16_t *s)
{
	size_t size = (u16len(s) + 1) * sizeof(uint16_t);
	uint16_t *d = malloc(size);
	if (d)
		memcpy(d, s, size);
	return d;
}

static int u16eq(const uint16_t *a, const uint16_t *b)
{
	size_t n = u16len(a);
	return n == u16len(b) && memcmp(a, b, n * sizeof(uint16_t)) == 0;
}

/* A null endpoint selects every endpoint. */
static int matches(const CTHOTKEY *hk, const uint16_t *ep, uint32_t task)
{
	return (ep == NULL || u16eq(hk->szEPID, ep)) && (task == 0 || hk->nTaskID == task);
}

int32_t CTInitHotkey(uint64_t ddwAppFlag, CTHotkeyCallback lpfnHKCallback, int32_t lpClientData)
{
	(void)ddwAppFlag;
	callback = lpfnHKCallback;
	clientData = lpClientData;
	return S_OK;
}

int32_t CTGetHotkey(const uint16_t *lpwszEndpointId, CTHOTKEYCOLLECTION *pCollection)
{
	uint32_t i, n = 0;
	if (pCollection == NULL)
		return E_INVALIDARG;
	pCollection->pCTHotkeyArray = calloc(count ? count : 1, sizeof(CTHOTKEY));
	if (pCollection->pCTHotkeyArray == NULL)
		return E_OUTOFMEMORY;
	for (i = 0; i < count; i++)
	{
		if (!matches(&table[i], lpwszEndpointId, 0))
			continue;
		pCollection->pCTHotkeyArray[n] = table[i];
		pCollection->pCTHotkeyArray[n++].szEPID = u16dup(table[i].szEPID);
	}
	pCollection->dwCount = n;
	return S_OK;
}

int32_t CTReleaseHKInfo(CTHOTKEYCOLLECTION *pCollection)
{
	uint32_t i;
	if (pCollection == NULL)
		return E_INVALIDARG;
	for (i = 0; pCollection->pCTHotkeyArray && i < pCollection->dwCount; i++)
		free(pCollection->pCTHotkeyArray[i].szEPID);
	free(pCollection->pCTHotkeyArray);
	pCollection->pCTHotkeyArray = NULL;
	pCollection->dwCount = 0;
	return S_OK;
}

/* Stores each item under its endpoint and task (replacing that pair's earlier key) and fills its
 * register result: S_FALSE when disabled, an error when another registered entry holds the same
 * key, else S_OK. */
int32_t CTSetHotkey(CTHOTKEYCOLLECTION *pCollection)
{
	uint32_t i, j;
	if (pCollection == NULL || (pCollection->dwCount > 0 && pCollection->pCTHotkeyArray == NULL))
		return E_INVALIDARG;
	for (i = 0; i < pCollection->dwCount; i++)
	{
		CTHOTKEY *item = &pCollection->pCTHotkeyArray[i];
		CTHOTKEY *entry = NULL;
		if (item->szEPID == NULL)
		{
			item->nRegisterResult = (uint32_t)E_INVALIDARG;
			continue;
		}
		for (j = 0; j < count && entry == NULL; j++)
			if (table[j].nTaskID == item->nTaskID && u16eq(table[j].szEPID, item->szEPID))
				entry = &table[j];
		item->nRegisterResult = item->nEnableKey ? S_OK : S_FALSE;
		for (j = 0; j < count && item->nEnableKey; j++)
			if (&table[j] != entry && table[j].nRegisterResult == S_OK &&
				table[j].nModifiers == item->nModifiers && table[j].nVirtKey == item->nVirtKey)
				item->nRegisterResult = HR_HOTKEY_ALREADY_REGISTERED;
		if (entry == NULL)
		{
			CTHOTKEY *grown = realloc(table, (count + 1) * sizeof(CTHOTKEY));
			if (grown == NULL)
				return E_OUTOFMEMORY;
			table = grown;
			entry = &table[count++];
			entry->szEPID = u16dup(item->szEPID);
			entry->nRunTimeUniqueTaskID = nextUniqueID++;
		}
		entry->nTaskID = item->nTaskID;
		entry->nModifiers = item->nModifiers;
		entry->nVirtKey = item->nVirtKey;
		entry->nEnableKey = item->nEnableKey;
		entry->nRegisterResult = item->nRegisterResult;
		item->nRunTimeUniqueTaskID = entry->nRunTimeUniqueTaskID;
	}
	return S_OK;
}

/* Task 0 unbinds every task of the endpoint. S_FALSE when nothing was bound. */
int32_t CTUnbindHotkey(const uint16_t *lpwszEndpointId, uint32_t nTaskID)
{
	uint32_t i = 0, removed = 0;
	while (i < count)
	{
		if (matches(&table[i], lpwszEndpointId, nTaskID))
		{
			free(table[i].szEPID);
			memmove(&table[i], &table[i + 1], (--count - i) * sizeof(CTHOTKEY));
			removed++;
		}
		else
			i++;
	}
	return removed ? S_OK : S_FALSE;
}

int32_t CTUninitHotkey(void)
{
	callback = NULL;
	clientData = 0;
	return S_OK;
}
