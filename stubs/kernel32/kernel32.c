/*
 * Stand-in for the two INI functions of Windows' kernel32.dll that DalsaVo's INIConfiguration
 * calls, GetPrivateProfileString and WritePrivateProfileString, for Mono off Windows, where it is
 * built as libkernel32.so beside DalsaVo.dll. It does the INI work on the file itself: [section]
 * lines and key=value lines, sections and keys matched ignoring case, strings in UTF-8.
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct
{
    const char *start;
    size_t len;
} span;

/* The whole file as one string, or NULL when it cannot be read. */
static char *read_file(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *text = malloc(n + 1);
    if (text)
        text[fread(text, 1, n, f)] = 0;
    fclose(f);
    return text;
}

/* The span without its leading and trailing white space. */
static span trim(const char *s, size_t len)
{
    while (len && isspace((unsigned char)*s))
    {
        s++;
        len--;
    }
    while (len && isspace((unsigned char)s[len - 1]))
        len--;
    return (span){s, len};
}

static int same(span s, const char *name)
{
    return strlen(name) == s.len && strncasecmp(s.start, name, s.len) == 0;
}

/*
 * Looks for key in section. Found: returns 1 with the key's whole line and its trimmed value.
 * Not found: returns 0, and *insert_at is where a new key line of the section goes (after its
 * last line), or NULL when the file has no such section.
 */
static int find(const char *text, const char *section, const char *key, span *line, span *value, const char **insert_at)
{
    int in_section = 0;
    *insert_at = NULL;
    for (const char *p = text; *p;)
    {
        const char *end = strchr(p, '\n');
        if (!end)
            end = p + strlen(p);
        const char *next = *end ? end + 1 : end;
        span s = trim(p, end - p);
        const char *close = s.len && s.start[0] == '[' ? memchr(s.start, ']', s.len) : NULL;
        if (close)
        {
            in_section = same(trim(s.start + 1, close - s.start - 1), section);
            if (in_section)
                *insert_at = next;
        }
        else if (in_section && s.len)
        {
            const char *eq = memchr(s.start, '=', s.len);
            if (eq && same(trim(s.start, eq - s.start), key))
            {
                *line = (span){p, end - p};
                *value = trim(eq + 1, s.start + s.len - eq - 1);
                return 1;
            }
            *insert_at = next;
        }
        p = next;
    }
    return 0;
}

/* Copies the key's value, or def when the key is absent, into ret cut to size; returns its length. */
int64_t GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *path)
{
    span line, value = {def ? def : "", def ? strlen(def) : 0};
    const char *insert_at;
    char *text = read_file(path);
    if (text && section && key)
        find(text, section, key, &line, &value, &insert_at);
    size_t n = 0;
    if (size > 0)
    {
        n = value.len < (size_t)size - 1 ? value.len : (size_t)size - 1;
        memcpy(ret, value.start, n);
        ret[n] = 0;
    }
    free(text);
    return (int64_t)n;
}

/* Sets key to val in section, adding the key, and the section, when absent; non-zero on success. */
int64_t WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    if (!section || !key)
        return 0;
    if (!val)
        val = "";
    span line, value;
    const char *insert_at;
    char *text = read_file(path);
    if (!text && !(text = calloc(1, 1)))
        return 0;
    int found = find(text, section, key, &line, &value, &insert_at);
    FILE *f = fopen(path, "wb");
    if (!f)
    {
        free(text);
        return 0;
    }
    size_t length = strlen(text);
    if (found)
    {
        fwrite(text, 1, line.start - text, f);
        fprintf(f, "%s=%s%s", key, val, line.start + line.len);
    }
    else if (insert_at)
    {
        fwrite(text, 1, insert_at - text, f);
        fprintf(f, "%s%s=%s\n%s", insert_at[-1] == '\n' ? "" : "\n", key, val, insert_at);
    }
    else
    {
        fprintf(f, "%s%s[%s]\n%s=%s\n", text, length && text[length - 1] != '\n' ? "\n" : "", section, key, val);
    }
    int ok = fclose(f) == 0;
    free(text);
    return ok;
}
