/* Stand-in for VLKN0317.dll, the licence client. It grants no licence: a release is always refused
   with the code RELEASE_REFUSED, its own. */

#define RELEASE_REFUSED 1u

unsigned VLSerrorHandle(int option)
{
	return 0;
}

unsigned LSRelease(unsigned user_key, unsigned lock_key, unsigned char *license_code)
{
	return RELEASE_REFUSED;
}

unsigned VLScleanup(void)
{
	return 0;
}
