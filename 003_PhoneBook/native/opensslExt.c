/*
 * opensslExt: the app's wrapper over OpenSSL's libcrypto for the GOST key and certificate request
 * of its TLS client certificate. Only what Core/Utility/OpenSSL.cs declares.
 */
#define OPENSSL_SUPPRESS_DEPRECATED
#include <stdio.h>
#include <string.h>
#include <openssl/crypto.h>
#include <openssl/engine.h>
#include <openssl/evp.h>
#include <openssl/objects.h>
#include <openssl/pem.h>
#include <openssl/x509.h>

/*
 * A new GOST R 34.10-2012 (256 bit, parameter set A) key made by the engine, as the DER of the
 * private key in a buffer that the caller keeps. On failure *dataOutLen is 0.
 */
void generate_gost_2012_key(ENGINE *gost_engine, unsigned char **dataOut, unsigned int *dataOutLen)
{
	*dataOut = NULL;
	*dataOutLen = 0;
	EVP_PKEY *key = NULL;
	EVP_PKEY_CTX *ctx = EVP_PKEY_CTX_new_id(NID_id_GostR3410_2012_256, gost_engine);
	if (ctx != NULL
	    && EVP_PKEY_keygen_init(ctx) > 0
	    && EVP_PKEY_CTX_ctrl_str(ctx, "paramset", "A") > 0
	    && EVP_PKEY_keygen(ctx, &key) > 0) {
		int len = i2d_PrivateKey(key, dataOut);
		if (len > 0)
			*dataOutLen = (unsigned int)len;
	}
	EVP_PKEY_free(key);
	EVP_PKEY_CTX_free(ctx);
}

static int add_entry(X509_NAME *name, const char *field, const char *value)
{
	if (value == NULL || value[0] == '\0')
		return 1;
	return X509_NAME_add_entry_by_txt(name, field, MBSTRING_UTF8, (const unsigned char *)value, -1, -1, 0);
}

/*
 * A certificate request for the key (DER as generate_gost_2012_key gives it) with the subject's
 * fields that are given, signed by the key with its default digest. NULL on failure.
 */
X509_REQ *generate_cert_req(const unsigned char *key, int key_len, const char *C, const char *ST, const char *L, const char *O, const char *CN)
{
	const unsigned char *p = key;
	EVP_PKEY *pkey = d2i_AutoPrivateKey(NULL, &p, key_len);
	if (pkey == NULL)
		return NULL;
	X509_REQ *req = X509_REQ_new();
	X509_NAME *name = X509_REQ_get_subject_name(req);
	int mdnid = 0;
	int ok = X509_REQ_set_version(req, 0)
		&& add_entry(name, "C", C) && add_entry(name, "ST", ST) && add_entry(name, "L", L)
		&& add_entry(name, "O", O) && add_entry(name, "CN", CN)
		&& X509_REQ_set_pubkey(req, pkey)
		&& EVP_PKEY_get_default_digest_nid(pkey, &mdnid) > 0
		&& X509_REQ_sign(req, pkey, EVP_get_digestbynid(mdnid)) > 0;
	EVP_PKEY_free(pkey);
	if (!ok) {
		X509_REQ_free(req);
		return NULL;
	}
	return req;
}

/* The key as PEM in the file; 0 on failure. */
int write_private_key_to_file(EVP_PKEY *key, const char *key_path)
{
	FILE *f = fopen(key_path, "w");
	if (f == NULL)
		return 0;
	int ok = PEM_write_PrivateKey(f, key, NULL, NULL, 0, NULL, NULL);
	return fclose(f) == 0 && ok;
}

/* The request as PEM in the file; 1 on success, 0 on failure. */
int save_cert_req(X509_REQ *cert_req, const char *path)
{
	FILE *f = fopen(path, "w");
	if (f == NULL)
		return 0;
	int ok = PEM_write_X509_REQ(f, cert_req);
	return fclose(f) == 0 && ok;
}
