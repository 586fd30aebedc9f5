/* Stand-in for the one call of the Windows shell's Shlwapi.dll that HelpBrowser makes:
 * AssocQueryStringW asked for the executable of ".htm" answers with the browser that the BROWSER
 * environment variable names. Strings are UTF-16, as Mono marshals them. With no buffer it gives
 * the size needed, terminator included (S_FALSE, as Windows does); then it fills the buffer.
 * It fails with S_FALSE when BROWSER is unset, and for any other query. */
#include <stdint.h>
#include <stdlib.h>

#define S_OK 0u
#define S_FALSE 1u
#define E_POINTER 0x80004003u
#define ASSOCSTR_EXECUTABLE 2

static int is_htm(const uint16_t *s)
{
    const char *htm = ".htm";
    int i;
    for (i = 0; htm[i]; i++)
        if (!s || s[i] != (uint16_t)htm[i])
            return 0;
    return s[i] == 0;
}

uint32_t AssocQueryStringW(uint32_t flags, uint32_t str, const uint16_t *assoc, const uint16_t *extra,
                           uint16_t *out, uint32_t *out_size)
{
    const char *browser = getenv("BROWSER");
    uint32_t length = 0, i;
    (void)flags;
    (void)extra;
    if (!browser || !*browser || str != ASSOCSTR_EXECUTABLE || !is_htm(assoc) || !out_size)
        return S_FALSE;
    while (browser[length])
        length++;
    if (!out) {
        *out_size = length + 1;
        return S_FALSE;
    }
    if (*out_size < length + 1) {
        *out_size = length + 1;
        return E_POINTER;
    }
    for (i = 0; i <= length; i++)
        out[i] = (unsigned char)browser[i];
    *out_size = length + 1;
    return S_OK;
}
