/* Stand-in for KERNEL32.dll: the wait and close of a thread handle. It makes no handles, so it
   answers every call as for a handle it does not know. */

#define WAIT_FAILED 0xFFFFFFFFu

unsigned WaitForSingleObject(void *handle, unsigned milliseconds)
{
	return WAIT_FAILED;
}

int CloseHandle(void *handle)
{
	return 0;
}
