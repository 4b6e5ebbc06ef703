/*
 * STAND-IN for the Delcom USB I/O library (DelcomDll.dll) that RendaRel's Knapp calls. It is not
 * the driver: the "device" exists while the file named by the DELCOM_STATE environment variable
 * exists, and that file holds the eight bytes of the port state as decimal numbers, for example
 * "255 253 0 0 0 0 8 0". Writing another state into the file presses the button, writing the idle
 * state back releases it. Only the functions Knapp declares are here.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <stdint.h>

#define DEVICE_HANDLE ((void *)1)

typedef struct { uint8_t Recipient, DeviceModel, MajorCmd, MinorCmd, DataLSB, DataMSB; int16_t Length; } PacketUp;
typedef struct { uint8_t B[8]; } PacketDown;

static const char *state_path(void) { return getenv("DELCOM_STATE"); }

double DelcomGetDLLVersion(void) { return 1.0; }

void *DelcomOpenDevice(const char *deviceName, int mode)
{
    const char *path = state_path();
    return deviceName != NULL && path != NULL && access(path, R_OK) == 0 ? DEVICE_HANDLE : NULL;
}

int DelcomCloseDevice(void *handle) { return 0; }

int DelcomLEDControl(void *handle, int color, int mode) { return handle == DEVICE_HANDLE ? 0 : -1; }

int DelcomReadDeviceSerialNum(const char *deviceName, void *handle) { return handle == DEVICE_HANDLE ? 1 : -1; }

/* Command 0x0B/0x00 reads the eight port bytes. A file caught half rewritten keeps the last
 * complete state, as the port itself never reads empty. */
int DelcomSendPacket(void *handle, PacketUp *up, PacketDown *down)
{
    static uint8_t state[8];
    unsigned int value[8];
    FILE *file;
    if (handle != DEVICE_HANDLE || (file = fopen(state_path(), "r")) == NULL)
        return -1;
    if (up->MajorCmd == 0x0B && up->MinorCmd == 0x00) {
        if (fscanf(file, "%u %u %u %u %u %u %u %u", &value[0], &value[1], &value[2], &value[3],
                   &value[4], &value[5], &value[6], &value[7]) == 8)
            for (int i = 0; i < 8; i++)
                state[i] = (uint8_t)value[i];
        memcpy(down->B, state, sizeof state);
    }
    fclose(file);
    return 0;
}
