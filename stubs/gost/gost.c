/*
 * Stand-in for the app's libgost, the GOST engine built as a library of its own that exports
 * ENGINE_load_gost. Debian's libengine-gost-openssl ships the engine as OpenSSL's dynamic engine
 * engines-3/gost.so, which exports bind_engine only: ENGINE_load_gost loads that through the
 * "dynamic" engine, adds it to OpenSSL's engine list, where ENGINE_by_id("gost") finds it,
 * initialises it for the rest of the process and registers its algorithms (keys, digests,
 * ciphers), so that OpenSSL uses it for GOST.
 */
#define OPENSSL_SUPPRESS_DEPRECATED
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <openssl/crypto.h>
#include <openssl/engine.h>
#include <openssl/err.h>

/* The engines folder: OPENSSL_ENGINES when set, else the one OpenSSL was built with. */
static void engines_dir(char *dir, size_t size)
{
	const char *env = getenv("OPENSSL_ENGINES");
	if (env != NULL) {
		snprintf(dir, size, "%s", env);
		return;
	}
	/* Given as: ENGINESDIR: "/usr/lib/x86_64-linux-gnu/engines-3" */
	const char *built = strchr(OpenSSL_version(OPENSSL_ENGINES_DIR), '"');
	snprintf(dir, size, "%s", built != NULL ? built + 1 : "");
	char *end = strrchr(dir, '"');
	if (end != NULL)
		*end = '\0';
}

/* A second call adds nothing: the list holds one engine of an id. */
void ENGINE_load_gost(void)
{
	char dir[4096], path[4200];
	engines_dir(dir, sizeof dir);
	snprintf(path, sizeof path, "%s/gost.so", dir);

	ENGINE *e = ENGINE_by_id("dynamic");
	if (e == NULL)
		return;
	if (ENGINE_ctrl_cmd_string(e, "SO_PATH", path, 0)
	    && ENGINE_ctrl_cmd_string(e, "ID", "gost", 0)
	    && ENGINE_ctrl_cmd_string(e, "LOAD", NULL, 0)
	    && ENGINE_add(e)
	    && ENGINE_init(e))
		ENGINE_register_complete(e);
	ENGINE_free(e);
	ERR_clear_error();
}
