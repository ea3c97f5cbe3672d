/*
 * Stand-in for the acquisition box (a device, not rebuilt here), as ../shared/protocol.md
 * describes it. It is a small library with the libusb-1.0 functions that the acquisition program
 * calls, under the same names and C signatures, built as libusb-1.0.so.0 so that the program's
 * own declarations load it in place of the real libusb (LD_LIBRARY_PATH).
 *
 * It answers the box's vendor and product id only, keeps the state that the commands set, and
 * produces the samples in real time at the chosen rate: counter, status (0), the analog channels
 * and the micros. Micro i (beam * 8 + micro) is a sine of RMS level 10 + (i * 37) % 101 dB, one
 * unit being 0 dB, with a period of 64 / (i % 8 + 1) samples; analog channel k a sine of
 * amplitude 1000 * (k + 1). The counter and status stay integers in Float mode. The stand-in
 * has no trigger inputs: a trigger start or stop fires at once. Transfers are handled and their
 * callbacks called in libusb_handle_events_timeout, on the caller's thread.
 *
 * Each open gives a handle of its own. Interface 0 is held by one handle at a time, across
 * processes too, through a lock on /tmp/boitier-usb.verrou: a claim while another handle holds
 * it is refused (busy), and a bulk transfer claims it first, as the kernel does.
 */
#include <fcntl.h>
#include <math.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/time.h>
#include <time.h>
#include <unistd.h>

struct libusb_transfer;
typedef void (*libusb_transfer_cb_fn)(struct libusb_transfer *transfer);

/* libusb's own layout, without the iso packet descriptors that the program never uses. */
struct libusb_transfer {
	void *dev_handle;
	uint8_t flags;
	unsigned char endpoint;
	unsigned char type;
	unsigned int timeout;
	int status;
	int length;
	int actual_length;
	libusb_transfer_cb_fn callback;
	void *user_data;
	unsigned char *buffer;
	int num_iso_packets;
};

/* verrou: the lock file's descriptor while this handle holds interface 0, else -1. */
typedef struct libusb_device_handle { int verrou; } libusb_device_handle;

enum { COMPLETED = 0, TIMED_OUT = 2, CANCELLED = 3 };
enum { ERROR_INVALID_PARAM = -2, ERROR_NOT_FOUND = -5, ERROR_BUSY = -6, ERROR_PIPE = -9 };
/* FINI: the box has stopped sending; every transfer then comes back with what it holds. */
enum { REPOS, MARCHE, FINI };

#define EN_VOL 64

static int contexte;
static int etat = REPOS;
static unsigned frequence = 50000;
static uint32_t count;
static uint8_t masques[33];
static int flottant;
static uint64_t envoyes;
static double t_start;
static double sinus[64];
static double amplitudes[256];

/* Submitted transfers in the order of submission, with their time and cancel flag. */
static struct { struct libusb_transfer *t; double soumis; int annule; } file_attente[EN_VOL];
static int nb_attente;

static double maintenant(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return ts.tv_sec + ts.tv_nsec / 1e9;
}

int libusb_init(void **ctx)
{
	if (ctx)
		*ctx = &contexte;
	return 0;
}

void libusb_exit(void *ctx) { (void)ctx; }

void libusb_set_debug(void *ctx, int level) { (void)ctx; (void)level; }

libusb_device_handle *libusb_open_device_with_vid_pid(void *ctx, uint16_t vendor_id, uint16_t product_id)
{
	(void)ctx;
	if (vendor_id != 0xFE27 || product_id != 0xAC01)
		return NULL;
	for (int i = 0; i < 64; i++)
		sinus[i] = sin(2 * M_PI * i / 64);
	for (int i = 0; i < 256; i++)
		amplitudes[i] = sqrt(2.0) * pow(10.0, (10 + (i * 37) % 101) / 20.0);
	libusb_device_handle *h = malloc(sizeof *h);
	h->verrou = -1;
	return h;
}

int libusb_claim_interface(libusb_device_handle *h, int n)
{
	if (n != 0)
		return ERROR_NOT_FOUND;
	if (h->verrou >= 0)
		return 0;
	int fd = open("/tmp/boitier-usb.verrou", O_RDWR | O_CREAT, 0666);
	if (fd < 0 || flock(fd, LOCK_EX | LOCK_NB) != 0) {
		if (fd >= 0)
			close(fd);
		return ERROR_BUSY;
	}
	h->verrou = fd;
	return 0;
}

int libusb_release_interface(libusb_device_handle *h, int n)
{
	if (n != 0 || h->verrou < 0)
		return ERROR_NOT_FOUND;
	close(h->verrou);
	h->verrou = -1;
	return 0;
}

void libusb_close(libusb_device_handle *h)
{
	libusb_release_interface(h, 0);
	free(h);
}

int libusb_control_transfer(libusb_device_handle *h, uint8_t type, uint8_t request, uint16_t value, uint16_t index,
			    unsigned char *data, uint16_t length, unsigned int timeout)
{
	(void)value; (void)index; (void)timeout;
	if (!h || type != 0x40)
		return ERROR_INVALID_PARAM;
	if (request == 0xC0 || request == 0xC4) {
		if (etat == MARCHE)
			etat = FINI;
		return length;
	}
	if (request < 0xB0 || request > 0xB4 || length != request - 0xB0 + 1)
		return ERROR_PIPE;
	switch (data[0]) {
	case 0: /* reset of the micros */
		if (etat == MARCHE)
			etat = FINI;
		break;
	case 1:
		if (data[1])
			frequence = 500000 / data[1];
		break;
	case 2: /* start, whatever the trigger */
		etat = MARCHE;
		envoyes = 0;
		t_start = maintenant();
		break;
	case 3:
		if (etat == MARCHE)
			etat = FINI;
		break;
	case 4:
		count = data[1] | data[2] << 8 | data[3] << 16 | (uint32_t)data[4] << 24;
		break;
	case 5:
		if (data[1] <= 32)
			masques[data[1]] = data[2];
		break;
	case 6:
		flottant = data[1];
		break;
	case 7: /* delay: kept by the box, no effect on the samples here */
		break;
	default:
		return ERROR_PIPE;
	}
	return length;
}

struct libusb_transfer *libusb_alloc_transfer(int iso_packets)
{
	(void)iso_packets;
	return calloc(1, sizeof(struct libusb_transfer));
}

void libusb_free_transfer(struct libusb_transfer *t) { free(t); }

int libusb_submit_transfer(struct libusb_transfer *t)
{
	if (nb_attente == EN_VOL || t->endpoint != 0x81)
		return ERROR_INVALID_PARAM;
	if (libusb_claim_interface(t->dev_handle, 0) != 0)
		return ERROR_BUSY;
	t->actual_length = 0;
	file_attente[nb_attente].t = t;
	file_attente[nb_attente].soumis = maintenant();
	file_attente[nb_attente].annule = 0;
	nb_attente++;
	return 0;
}

int libusb_cancel_transfer(struct libusb_transfer *t)
{
	for (int i = 0; i < nb_attente; i++)
		if (file_attente[i].t == t) {
			file_attente[i].annule = 1;
			return 0;
		}
	return ERROR_NOT_FOUND;
}

static int voies(void)
{
	int n = 0;
	for (int b = 0; b <= 32; b++)
		n += __builtin_popcount(masques[b]);
	return n;
}

static void mot(unsigned char *p, int32_t v, int donnee)
{
	if (donnee && flottant) {
		float f = (float)v;
		memcpy(p, &f, 4);
	} else {
		memcpy(p, &v, 4);
	}
}

/* Sample n, in the order counter, status, analog channels, micros by beam then micro. */
static int echantillon(unsigned char *p, uint64_t n)
{
	unsigned char *d = p;
	if (masques[32] & 16)
		mot(d, (int32_t)n, 0), d += 4;
	if (masques[32] & 32)
		mot(d, 0, 0), d += 4;
	for (int k = 0; k < 4; k++)
		if (masques[32] & 1 << k)
			mot(d, lrint(1000.0 * (k + 1) * sinus[n * (k + 1) % 64]), 1), d += 4;
	for (int i = 0; i < 256; i++)
		if (masques[i / 8] & 1 << i % 8)
			mot(d, lrint(amplitudes[i] * sinus[n * (i % 8 + 1) % 64]), 1), d += 4;
	return (int)(d - p);
}

/* Takes transfer i out of the queue and gives it its status; its callback comes later. */
static struct libusb_transfer *retire(int i, int status)
{
	struct libusb_transfer *t = file_attente[i].t;
	t->status = status;
	memmove(&file_attente[i], &file_attente[i + 1], (nb_attente - i - 1) * sizeof file_attente[0]);
	nb_attente--;
	return t;
}

int libusb_handle_events_timeout(void *ctx, struct timeval *tv)
{
	(void)ctx;
	double fin = maintenant() + tv->tv_sec + tv->tv_usec / 1e6;
	for (;;) {
		struct libusb_transfer *faits[EN_VOL];
		int nb_faits = 0;
		double t = maintenant();
		int taille = voies() * 4;
		if (etat == MARCHE && taille > 0) {
			uint64_t dispo = (uint64_t)((t - t_start) * frequence);
			if (count && dispo > count)
				dispo = count;
			while (envoyes < dispo && nb_attente > 0 && !file_attente[0].annule) {
				struct libusb_transfer *tr = file_attente[0].t;
				while (envoyes < dispo && tr->actual_length + taille <= tr->length)
					tr->actual_length += echantillon(tr->buffer + tr->actual_length, envoyes++);
				if (tr->actual_length + taille > tr->length)
					faits[nb_faits++] = retire(0, COMPLETED);
			}
			if (count && envoyes == count)
				etat = FINI;
		}
		for (int i = 0; i < nb_attente;) {
			if (file_attente[i].annule)
				faits[nb_faits++] = retire(i, CANCELLED);
			else if (etat == FINI)
				faits[nb_faits++] = retire(i, COMPLETED); /* short: the box has stopped */
			else if (file_attente[i].t->timeout && t - file_attente[i].soumis > file_attente[i].t->timeout / 1e3)
				faits[nb_faits++] = retire(i, TIMED_OUT);
			else
				i++;
		}
		for (int i = 0; i < nb_faits; i++)
			faits[i]->callback(faits[i]);
		if (nb_faits || t >= fin)
			return 0;
		usleep(1000);
	}
}
