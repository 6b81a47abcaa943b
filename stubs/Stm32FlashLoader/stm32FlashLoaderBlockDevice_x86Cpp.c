/*
 * Stand-in for the native flasher stm32FlashLoaderBlockDevice_x86Cpp.dll, which is not in the
 * repository. It has the two exports that UpsControl.FwUpdate.Stm32Flasher imports; there is no
 * device: Flash_blockDevice reads the firmware file in blocks and reports the share read as
 * percent text ("0" ... "100", digits only) through the registered status callback.
 * Builds to the DLL on Windows (32-bit, like the original) and to a shared library elsewhere.
 */
#include <stdio.h>
#include <stdint.h>

/* Exports and callback are stdcall on Windows: DllImport defaults to it on 32-bit Windows. */
#ifdef _WIN32
#define EXPORT __declspec(dllexport)
#define CALLCONV __stdcall
#else
#define EXPORT __attribute__((visibility("default")))
#define CALLCONV
#endif

#define BLOCK_SIZE 256

typedef int32_t BOOL32;    /* .NET marshals bool as the 4-byte Win32 BOOL */
typedef void (CALLCONV *StatusTextCallback)(const char *flashStatusText);

static StatusTextCallback statusText = NULL;

static void ReportStatus(const char *text)
{
    if (statusText != NULL)
    {
        statusText(text);
    }
}

/* Keeps the callback for all later status texts; returns 1 when one is set, 0 when cleared. */
EXPORT int CALLCONV CppFlashLoaderStatusText(StatusTextCallback callback)
{
    statusText = callback;
    return callback != NULL;
}

/* comPortNum names the port of the device; the stand-in has none to write to. */
EXPORT BOOL32 CALLCONV Flash_blockDevice(const char *flashFile, uint32_t comPortNum)
{
    unsigned char block[BLOCK_SIZE];
    char text[8];
    long long size, done = 0;
    int percent = 0;
    size_t n;
    FILE *file;

    (void)comPortNum;

    if (flashFile == NULL || (file = fopen(flashFile, "rb")) == NULL)
    {
        return 0;
    }
    if (fseek(file, 0, SEEK_END) != 0 || (size = ftell(file)) <= 0 || fseek(file, 0, SEEK_SET) != 0)
    {
        fclose(file);
        return 0;
    }

    ReportStatus("0");
    while ((n = fread(block, 1, BLOCK_SIZE, file)) > 0)
    {
        done += (long long)n;
        if ((int)(done * 100 / size) != percent)
        {
            percent = (int)(done * 100 / size);
            snprintf(text, sizeof text, "%d", percent);
            ReportStatus(text);
        }
    }
    fclose(file);

    return done == size;
}
