/* Stand-in for ole32.dll's CoTaskMemFree, which SoundCoreObject calls to free the arrays the
   sound engine hands back. Where Windows isn't there (the test build on Linux), COM task memory
   from Marshal.AllocCoTaskMem is malloc'd, so free releases it. */
#include <stdlib.h>

void CoTaskMemFree(void *ptr)
{
    free(ptr);
}
