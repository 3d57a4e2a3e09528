/* Stand-in for Windows' version.dll, built as libversion.so beside the program.
 * It reads the version resource (RT_VERSION) of a PE file, as the three calls that the
 * window's version check makes do on Windows. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>

static unsigned rd16(const unsigned char *p) { return p[0] | p[1] << 8; }
static unsigned rd32(const unsigned char *p) { return rd16(p) | (unsigned)rd16(p + 2) << 16; }

/* Reads the whole file; NULL when it cannot be read. */
static unsigned char *read_file(const char *path, long *size)
{
    FILE *f = fopen(path, "rb");
    unsigned char *data;
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    *size = ftell(f);
    fseek(f, 0, SEEK_SET);
    data = malloc(*size > 0 ? *size : 1);
    if (data && fread(data, 1, *size, f) != (size_t)*size) { free(data); data = NULL; }
    fclose(f);
    return data;
}

/* Finds the version resource of a PE image: its place in the file and its size. */
static int find_version(const unsigned char *pe, long size, long *offset, unsigned *length)
{
    long nt, opt, sections, dir, base, delta = 0;
    unsigned count, rva, i, level, entry;
    if (size < 0x40 || rd16(pe) != 0x5A4D) return 0;
    nt = rd32(pe + 0x3C);
    if (nt + 24 > size || memcmp(pe + nt, "PE\0\0", 4)) return 0;
    count = rd16(pe + nt + 6);
    opt = nt + 24;
    sections = opt + rd16(pe + nt + 20);
    /* The resource table is the third data directory. */
    dir = opt + (rd16(pe + opt) == 0x20B ? 112 : 96) + 2 * 8;
    if (sections + count * 40 > size) return 0;
    rva = rd32(pe + dir);
    base = -1;
    for (i = 0; i < count; i++) {
        const unsigned char *s = pe + sections + i * 40;
        unsigned va = rd32(s + 12), raw = rd32(s + 16), ptr = rd32(s + 20);
        if (rva >= va && rva < va + raw) {
            base = ptr + (rva - va);
            delta = (long)va - ptr;
            break;
        }
    }
    if (base < 0) return 0;
    /* Type 16, then the first name and the first language. */
    entry = 0;
    for (level = 0; level < 3; level++) {
        const unsigned char *d = pe + base + entry;
        unsigned n = rd16(d + 12) + rd16(d + 14), found = 0;
        for (i = 0; i < n; i++) {
            const unsigned char *e = d + 16 + i * 8;
            if (level == 0 && rd32(e) != 16) continue;
            entry = rd32(e + 4) & 0x7FFFFFFF;
            found = 1;
            break;
        }
        if (!found) return 0;
    }
    *offset = rd32(pe + base + entry) - delta;
    *length = rd32(pe + base + entry + 4);
    return *offset >= 0 && *offset + *length <= size;
}

/* Reads the file and finds its version resource; NULL when either is missing. */
static unsigned char *load_version(const char *file, long *offset, unsigned *length)
{
    long size;
    unsigned char *pe = read_file(file, &size);
    if (pe && !find_version(pe, size, offset, length)) {
        free(pe);
        pe = NULL;
    }
    return pe;
}

int GetFileVersionInfoSize(const char *file, int *handle)
{
    long offset;
    unsigned length;
    unsigned char *pe = load_version(file, &offset, &length);
    *handle = 0;
    if (!pe) return 0;
    free(pe);
    return length;
}

int GetFileVersionInfo(const char *file, int handle, int size, unsigned char *buffer)
{
    long offset;
    unsigned length;
    unsigned char *pe = load_version(file, &offset, &length);
    if (!pe) return 0;
    memcpy(buffer, pe + offset, length < (unsigned)size ? length : (unsigned)size);
    free(pe);
    return 1;
}

/* Compares a block's UTF-16 key with a narrow name, ignoring case. */
static int key_is(const unsigned char *key, const char *name, size_t n)
{
    size_t i;
    for (i = 0; i < n; i++)
        if (rd16(key + 2 * i) > 127 || tolower(rd16(key + 2 * i)) != tolower((unsigned char)name[i])) return 0;
    return rd16(key + 2 * n) == 0;
}

/* Walks the blocks to the one named by the path; its value and the value's size in bytes. */
static const unsigned char *query(const unsigned char *block, const char *path, unsigned *bytes, int *text)
{
    for (;;) {
        unsigned length = rd16(block), key_chars = 0, value_at, children;
        const char *name, *end;
        while (rd16(block + 6 + 2 * key_chars)) key_chars++;
        value_at = (6 + 2 * (key_chars + 1) + 3) & ~3u;
        *text = rd16(block + 4) == 1;
        *bytes = rd16(block + 2) * (*text ? 2 : 1);
        while (*path == '\\') path++;
        if (!*path) return block + value_at;
        name = path;
        end = strchr(path, '\\');
        path = end ? end : path + strlen(path);
        children = (value_at + *bytes + 3) & ~3u;
        while (children < length) {
            const unsigned char *child = block + children;
            if (rd16(child) == 0) return NULL;
            if (key_is(child + 6, name, path - name)) break;
            children = (children + rd16(child) + 3) & ~3u;
        }
        if (children >= length) return NULL;
        block += children;
    }
}

/* The value of a sub-block: binary data (\VarFileInfo\Translation) as a pointer into the block,
 * a string as a narrow copy made with malloc, since the caller frees a string it is handed. */
int VerQueryValue(const unsigned char *block, const char *sub_block, void **value, unsigned *len)
{
    unsigned bytes, i;
    int text;
    const unsigned char *found = query(block, sub_block, &bytes, &text);
    char *copy;
    *value = NULL;
    *len = 0;
    if (!found) return 0;
    if (!text) {
        *value = (void *)found;
        *len = bytes;
        return 1;
    }
    copy = malloc(bytes / 2 + 1);
    for (i = 0; i < bytes / 2 && rd16(found + 2 * i); i++)
        copy[i] = rd16(found + 2 * i) < 128 ? (char)rd16(found + 2 * i) : '?';
    copy[i] = 0;
    *value = copy;
    *len = i;
    return 1;
}
