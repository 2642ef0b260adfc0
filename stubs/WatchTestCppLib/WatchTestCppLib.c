/*
 * Stand-in for the maker's native WatchTestCppLib, which cannot be had here. It lets
 * WatchCppInterface run: StrCat concatenates, and every check and conversion is refused
 * (no password file, no tag, no key, processBin fails, the challenge never matches).
 * It decodes nothing and holds no key.
 */
#include <string.h>
#include <stddef.h>

void StrCat(const char *str1, const char *str2, char *newStr)
{
    strcpy(newStr, str1);
    strcat(newStr, str2);
}

int encryptionTest(void)
{
    return -1;
}

const char *getPasswordFile(void)
{
    return NULL;
}

unsigned long long getFC_TAG(void)
{
    return 0;
}

int processBin(const char *fileNameRead, const char *fileNameOut, unsigned char *realID, unsigned char *calID)
{
    return -1;
}

void SetK3(unsigned char *K3ID)
{
}

const char *GetK3(void)
{
    return NULL;
}

void encryptByte(unsigned char *codeString, unsigned char *result)
{
}

void getRandEncryptByte(unsigned char *result)
{
}

int marthRandEncryptByte(unsigned char *decryptResult)
{
    return 0;
}
