/*
 * curlTLS: the app's wrapper over libcurl. curl_easy_setopt is variadic, which P/Invoke can't
 * call, so there is one fixed-signature function per argument type, plus the callbacks.
 * Only what Core/Connectivity/CurlTLS.cs declares.
 */
#include <curl/curl.h>

int my_curl_easy_setopt_string(CURL *handle, int option, const char *param)
{
	return curl_easy_setopt(handle, (CURLoption)option, param);
}

int my_curl_easy_setopt_ptr(CURL *handle, int option, void *param)
{
	return curl_easy_setopt(handle, (CURLoption)option, param);
}

/* libcurl copies the blob when its flags say CURL_BLOB_COPY. */
int my_curl_easy_setopt_curl_blob(CURL *handle, int option, struct curl_blob param)
{
	return curl_easy_setopt(handle, (CURLoption)option, &param);
}

int my_curl_easy_setopt_int(CURL *handle, int option, int param)
{
	return curl_easy_setopt(handle, (CURLoption)option, (long)param);
}

int my_curl_easy_setopt_long(CURL *handle, int option, long param)
{
	return curl_easy_setopt(handle, (CURLoption)option, param);
}

/* The bytes are valid during the call only: use options that copy them (CURLOPT_COPYPOSTFIELDS). */
int my_curl_easy_setopt_bytes(CURL *handle, int option, const unsigned char *data)
{
	return curl_easy_setopt(handle, (CURLoption)option, data);
}

int my_curl_easy_perform(CURL *handle)
{
	return curl_easy_perform(handle);
}

void my_local_init(CURL **handle)
{
	curl_global_init(CURL_GLOBAL_DEFAULT);
	*handle = curl_easy_init();
}

void my_local_cleanup(void)
{
	curl_global_cleanup();
}

void my_set_progress_callback(CURL *handle, curl_xferinfo_callback callback)
{
	curl_easy_setopt(handle, CURLOPT_XFERINFOFUNCTION, callback);
	curl_easy_setopt(handle, CURLOPT_NOPROGRESS, 0L);
}

void my_set_write_function_callback(CURL *handle, curl_write_callback callback)
{
	curl_easy_setopt(handle, CURLOPT_WRITEFUNCTION, callback);
}

void my_set_header_function_callback(CURL *handle, curl_write_callback callback)
{
	curl_easy_setopt(handle, CURLOPT_HEADERFUNCTION, callback);
}

unsigned int my_curl_version_num(void)
{
	return curl_version_info(CURLVERSION_NOW)->version_num;
}
