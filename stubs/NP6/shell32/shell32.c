/*
 * Stand-in for CommandLineToArgvW of Windows' shell32.dll, which 152 (CommandLineHandler) calls to split
 * the lines of NP6's start file. Built with gcc as libshell32.so beside 152's DLL (Mono finds
 * lib<name>.so in the assembly's folder). Windows' rules: the program name ends at the next blank,
 * or at the closing quote when quoted; in the arguments 2n backslashes before a quote give n
 * backslashes and the quote opens/closes quoting, 2n+1 give n and a literal quote, other
 * backslashes are literal, "" inside quotes is a literal quote. Strings are UTF-16 (Mono's LPWStr);
 * the result is one block (pointers, then strings), freed by the caller with Marshal.FreeHGlobal.
 */
#include <stdlib.h>
#include <stdint.h>

typedef uint16_t wchar16;

static int is_blank(wchar16 c) { return c == ' ' || c == '\t' || c == '\n' || c == '\r'; }

/* Splits cmd; writes into out (when not NULL) and returns the number of arguments and characters needed. */
static int split(const wchar16 *cmd, wchar16 **argv, wchar16 *out, size_t *chars)
{
    const wchar16 *p = cmd;
    size_t n = 0;
    int argc = 0;
    if (argv) argv[argc] = out;
    /* program name */
    if (*p == '"') {
        for (p++; *p && *p != '"'; p++) { if (out) out[n] = *p; n++; }
        if (*p == '"') p++;
    } else {
        for (; *p && !is_blank(*p); p++) { if (out) out[n] = *p; n++; }
    }
    if (out) out[n] = 0;
    n++;
    argc++;
    for (;;) {
        while (is_blank(*p)) p++;
        if (!*p) break;
        if (argv) argv[argc] = out + n;
        int quoted = 0;
        while (*p && (quoted || !is_blank(*p))) {
            if (*p == '\\') {
                size_t slashes = 0;
                while (*p == '\\') { slashes++; p++; }
                if (*p == '"') {
                    for (size_t i = 0; i < slashes / 2; i++) { if (out) out[n] = '\\'; n++; }
                    if (slashes % 2) { if (out) out[n] = '"'; n++; p++; }
                } else {
                    for (size_t i = 0; i < slashes; i++) { if (out) out[n] = '\\'; n++; }
                }
            } else if (*p == '"') {
                if (quoted && p[1] == '"') { if (out) out[n] = '"'; n++; p += 2; }
                else { quoted = !quoted; p++; }
            } else {
                if (out) out[n] = *p;
                n++;
                p++;
            }
        }
        if (out) out[n] = 0;
        n++;
        argc++;
    }
    *chars = n;
    return argc;
}

wchar16 **CommandLineToArgvW(const wchar16 *lpCmdLine, int *pNumArgs)
{
    static const wchar16 empty[] = { 0 };
    size_t chars;
    if (!lpCmdLine) lpCmdLine = empty;
    int argc = split(lpCmdLine, NULL, NULL, &chars);
    wchar16 **argv = malloc(sizeof(wchar16 *) * (size_t) argc + sizeof(wchar16) * chars);
    if (!argv) { *pNumArgs = 0; return NULL; }
    split(lpCmdLine, argv, (wchar16 *) (argv + argc), &chars);
    *pNumArgs = argc;
    return argv;
}
