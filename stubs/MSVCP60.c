/* Stand-in for MSVCP60.dll, the 32-bit C++ runtime. The module keeps addresses in 4-byte slots, so
   all that this hands out comes from one region reserved below 2 GiB. memcmp, strlen, memchr and
   memmove are the C library's, found through this file. */
#define _GNU_SOURCE
#include <ctype.h>
#include <pthread.h>
#include <stdint.h>
#include <string.h>
#include <sys/mman.h>

#define SLOT(object, offset) (*(int *)((char *)(object) + (offset)))
#define ADDRESS(slot) ((void *)(intptr_t)(slot))

/* The region: blocks of a 16-byte header and their payload, laid end to end up to top. */
#define REGION_SIZE (256u << 20)

typedef struct { uint32_t size; uint32_t used; uint64_t unused; } header;

static char *region, *top;
static pthread_mutex_t region_lock = PTHREAD_MUTEX_INITIALIZER;

static void reserve(void)
{
	for (uintptr_t hint = 0x10000000; hint + REGION_SIZE <= 0x80000000u && !region; hint += REGION_SIZE) {
		void *p = mmap((void *)hint, REGION_SIZE, PROT_READ | PROT_WRITE,
			MAP_PRIVATE | MAP_ANONYMOUS | MAP_NORESERVE | MAP_FIXED_NOREPLACE, -1, 0);
		if (p == MAP_FAILED)
			continue;
		if ((uintptr_t)p == hint)
			region = top = p;
		else
			munmap(p, REGION_SIZE);
	}
}

static void *take(uint32_t size)
{
	void *result = NULL;
	size = size ? (size + 15) & ~15u : 16;
	pthread_mutex_lock(&region_lock);
	if (!region)
		reserve();
	for (char *p = region; p < top && !result; p += sizeof(header) + ((header *)p)->size) {
		header *block = (header *)p;
		if (block->used)
			continue;
		/* free neighbours merge as the walk meets them */
		header *next;
		while ((char *)(next = (header *)(p + sizeof(header) + block->size)) < top && !next->used)
			block->size += sizeof(header) + next->size;
		if (block->size < size)
			continue;
		if (block->size >= size + 2 * sizeof(header)) {
			header *rest = (header *)(p + sizeof(header) + size);
			rest->size = block->size - size - sizeof(header);
			rest->used = 0;
			block->size = size;
		}
		block->used = 1;
		result = block + 1;
	}
	if (!result && region && top + sizeof(header) + size <= region + REGION_SIZE) {
		header *block = (header *)top;
		block->size = size;
		block->used = 1;
		top += sizeof(header) + size;
		result = block + 1;
	}
	pthread_mutex_unlock(&region_lock);
	return result;
}

static void give(void *p)
{
	if (!p)
		return;
	pthread_mutex_lock(&region_lock);
	((header *)p - 1)->used = 0;
	pthread_mutex_unlock(&region_lock);
}

void *new(unsigned size) { return take(size); }
void delete(void *p) { give(p); }
void tm(void *p) { give(p); }
void free(void *p) { give(p); }

/* The process-wide lock (_Lockit); it may be taken again by the thread that holds it. */
static pthread_mutex_t process_lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;

void *tl(void *lockit, int kind)
{
	pthread_mutex_lock(&process_lock);
	return lockit;
}

void tk(void *lockit)
{
	pthread_mutex_unlock(&process_lock);
}

/* _Getctype: the C locale (handle 0) and a copy of its classification table, owned (flag 1). */
typedef struct { unsigned handle; unsigned code_page; int table; int delete_table; } ctypevec;

ctypevec _Getctype(void)
{
	static int (*const classes[])(int) = { isupper, islower, isdigit, isspace, ispunct, iscntrl, isblank, isxdigit, isalpha };
	short *table = take(256 * sizeof(short));
	for (int c = 0; c < 256; c++) {
		table[c] = 0;
		for (unsigned i = 0; i < sizeof(classes) / sizeof(classes[0]); i++)
			if (classes[i](c))
				table[c] |= 1 << i;
	}
	ctypevec result = { 0, 0, (int)(intptr_t)table, 1 };
	return result;
}

int _Tolower(int c, ctypevec *ctype) { return tolower(c); }
int _Toupper(int c, ctypevec *ctype) { return toupper(c); }

/* locale: one global implementation, its reference count at +4; it holds one reference itself. */
static int global_locale;

void *mu(void *locale)
{
	pthread_mutex_lock(&process_lock);
	if (!global_locale) {
		global_locale = (int)(intptr_t)take(8);
		SLOT(ADDRESS(global_locale), 0) = 0;
		SLOT(ADDRESS(global_locale), 4) = 1;
	}
	SLOT(ADDRESS(global_locale), 4)++;
	SLOT(locale, 0) = global_locale;
	pthread_mutex_unlock(&process_lock);
	return locale;
}

/* ios_base: +4 standard stream slot, +8 state, +12 exception mask, +16 flags, +20 precision,
   +24 width, +28 and +32 the word arrays, +36 its locale. */
#define SKIPWS 0x0001
#define DEC 0x0200

void ud(void *stream)
{
	void *locale = take(4);
	mu(locale);
	for (int offset = 4; offset <= 32; offset += 4)
		SLOT(stream, offset) = 0;
	SLOT(stream, 16) = SKIPWS | DEC;
	SLOT(stream, 20) = 6;
	SLOT(stream, 36) = (int)(intptr_t)locale;
}

void to(void *stream, int state, int reraise)
{
	SLOT(stream, 8) = state;
}

void uc(void *stream)
{
	static int standard_streams;
	SLOT(stream, 4) = __atomic_add_fetch(&standard_streams, 1, __ATOMIC_SEQ_CST);
}

void tn(void *stream)
{
	void *locale = ADDRESS(SLOT(stream, 36));
	if (!locale)
		return;
	pthread_mutex_lock(&process_lock);
	SLOT(ADDRESS(SLOT(locale, 0)), 4)--;
	pthread_mutex_unlock(&process_lock);
	give(locale);
	SLOT(stream, 36) = 0;
}

/* _Mutex: a recursive mutex from the region, its address in the 4-byte slot. */
void *tv(void *mutex)
{
	pthread_mutexattr_t attributes;
	pthread_mutex_t *made = take(sizeof(pthread_mutex_t));
	pthread_mutexattr_init(&attributes);
	pthread_mutexattr_settype(&attributes, PTHREAD_MUTEX_RECURSIVE);
	pthread_mutex_init(made, &attributes);
	pthread_mutexattr_destroy(&attributes);
	SLOT(mutex, 0) = (int)(intptr_t)made;
	return mutex;
}

void tt(void *mutex)
{
	pthread_mutex_destroy(ADDRESS(SLOT(mutex, 0)));
	give(ADDRESS(SLOT(mutex, 0)));
	SLOT(mutex, 0) = 0;
}

void tp(void *mutex) { pthread_mutex_lock(ADDRESS(SLOT(mutex, 0))); }
void tq(void *mutex) { pthread_mutex_unlock(ADDRESS(SLOT(mutex, 0))); }
