/*
 * kernel32.c - a small working replacement, for Linux, of the two INI file functions of
 * Windows' kernel32 that Curtain.Framework declares in src/Windows/Win32.cs. The build
 * compiles it into libkernel32.so beside Curtain.Framework.dll, where Mono finds it for
 * DllImport("kernel32"). Strings arrive as UTF-8; names are matched without regard to case.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct
{
    char **lines;
    int count;
    const char *newline;
} IniText;

/* Cuts the spaces around s in place and returns where it now starts. */
static char *trim(char *s)
{
    char *end;
    while (*s == ' ' || *s == '\t')
    {
        s++;
    }
    end = s + strlen(s);
    while (end > s && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r' || end[-1] == '\n'))
    {
        end--;
    }
    *end = '\0';
    return s;
}

/* Loads the file as lines; a missing file gives no lines. */
static void load(const char *path, IniText *ini)
{
    FILE *f = fopen(path, "rb");
    char *text = NULL, *line, *next;
    long size = 0;
    ini->lines = NULL;
    ini->count = 0;
    ini->newline = "\n";
    if (f == NULL)
    {
        return;
    }
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    text = malloc(size + 1);
    size = (long)fread(text, 1, size, f);
    text[size] = '\0';
    fclose(f);
    if (strstr(text, "\r\n") != NULL)
    {
        ini->newline = "\r\n";
    }
    ini->lines = malloc(sizeof(char *) * (size + 2));
    for (line = text; *line != '\0'; line = next)
    {
        next = strchr(line, '\n');
        next = next == NULL ? line + strlen(line) : next + 1;
        ini->lines[ini->count] = strndup(line, next - line);
        trim(ini->lines[ini->count++]);
    }
    free(text);
}

static void unload(IniText *ini)
{
    int i;
    for (i = 0; i < ini->count; i++)
    {
        free(ini->lines[i]);
    }
    free(ini->lines);
}

/* Gives the section's name when the line is a [section] header, else NULL. */
static char *header(const char *line, char *buffer, size_t size)
{
    const char *end;
    while (*line == ' ' || *line == '\t')
    {
        line++;
    }
    end = strchr(line, ']');
    if (*line != '[' || end == NULL || (size_t)(end - line) > size)
    {
        return NULL;
    }
    memcpy(buffer, line + 1, end - line - 1);
    buffer[end - line - 1] = '\0';
    return trim(buffer);
}

/* Splits a key=value line into its trimmed key and value; returns 0 for any other line. */
static int pair(const char *line, char *buffer, size_t size, char **key, char **value)
{
    char *equal;
    if (strlen(line) >= size || header(line, buffer, size) != NULL)
    {
        return 0;
    }
    strcpy(buffer, line);
    equal = strchr(buffer, '=');
    if (equal == NULL)
    {
        return 0;
    }
    *equal = '\0';
    *key = trim(buffer);
    *value = trim(equal + 1);
    return 1;
}

/*
 * Finds the section's header line and the line after its last one (-1 and count when it is
 * missing), and returns the line of the key in it, or -1.
 */
static int find(IniText *ini, const char *section, const char *key, int *start, int *end)
{
    char buffer[4096], *name, *k, *v;
    int i, found = -1;
    *start = -1;
    *end = ini->count;
    for (i = 0; i < ini->count; i++)
    {
        name = header(ini->lines[i], buffer, sizeof(buffer) - 1);
        if (name != NULL)
        {
            if (*start >= 0)
            {
                *end = i;
                break;
            }
            if (strcasecmp(name, section) == 0)
            {
                *start = i;
            }
        }
        else if (*start >= 0 && found < 0 && key != NULL && pair(ini->lines[i], buffer, sizeof(buffer), &k, &v)
            && strcasecmp(k, key) == 0)
        {
            found = i;
        }
    }
    return found;
}

unsigned int GetPrivateProfileString(const char *section, const char *key, const char *def,
    char *buffer, unsigned int size, const char *path)
{
    IniText ini;
    char line[4096], *k, *v;
    const char *value = def == NULL ? "" : def;
    int start, end, at;
    size_t length;
    if (buffer == NULL || size == 0)
    {
        return 0;
    }
    load(path, &ini);
    at = section == NULL || key == NULL ? -1 : find(&ini, section, key, &start, &end);
    if (at >= 0 && pair(ini.lines[at], line, sizeof(line), &k, &v))
    {
        value = v;
    }
    length = strlen(value);
    if (length > size - 1)
    {
        length = size - 1;
    }
    memcpy(buffer, value, length);
    buffer[length] = '\0';
    unload(&ini);
    return (unsigned int)length;
}

int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *path)
{
    IniText ini;
    FILE *f;
    char *added[2] = { NULL, NULL };
    int start, end, at, i, from = -1, to = -1, insert = -1, written = 1;
    if (section == NULL || path == NULL)
    {
        return 0;
    }
    load(path, &ini);
    at = find(&ini, section, key, &start, &end);
    if (key == NULL)
    {
        /* A null key removes the whole section. */
        from = start;
        to = start < 0 ? -1 : end;
    }
    else if (value == NULL)
    {
        /* A null value removes the key. */
        from = at;
        to = at < 0 ? -1 : at + 1;
    }
    else
    {
        added[1] = malloc(strlen(key) + strlen(value) + 2);
        sprintf(added[1], "%s=%s", key, value);
        if (at >= 0)
        {
            free(ini.lines[at]);
            ini.lines[at] = added[1];
            added[1] = NULL;
        }
        else if (start >= 0)
        {
            /* A new key goes after the last line of its section that is not blank. */
            for (insert = end; insert > start + 1 && ini.lines[insert - 1][0] == '\0'; insert--)
            {
            }
        }
        else
        {
            added[0] = malloc(strlen(section) + 3);
            sprintf(added[0], "[%s]", section);
            insert = ini.count;
        }
    }
    f = fopen(path, "wb");
    if (f == NULL)
    {
        written = 0;
    }
    for (i = 0; f != NULL && i <= ini.count; i++)
    {
        if (i == insert)
        {
            if (added[0] != NULL)
            {
                fprintf(f, "%s%s", added[0], ini.newline);
            }
            fprintf(f, "%s%s", added[1], ini.newline);
        }
        if (i < ini.count && (i < from || i >= to))
        {
            fprintf(f, "%s%s", ini.lines[i], ini.newline);
        }
    }
    if (f != NULL && fclose(f) != 0)
    {
        written = 0;
    }
    free(added[0]);
    free(added[1]);
    unload(&ini);
    return written;
}
