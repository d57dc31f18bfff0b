/*
 * Stand-in for the phone's native side (ads, store, Facebook, game server) that ContactNative
 * imports as "mygamebridge". Each call prints one line with its arguments and answers through
 * NativeToUnity's response methods, by the UnitySendMessage function that the host hands over.
 * The store answers unpaid (401) unless a test has called SetPaid(1). Friend lists and the server
 * config come from the data folder: $MYGAMEBRIDGE_DATA, or the sample folder beside this file.
 */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#ifndef DATA_DIR
#define DATA_DIR "data"
#endif

typedef void (*unity_send_message)(const char *object, const char *method, const char *message);

static unity_send_message send_message;
static int paid;
static char *kept_attributes;
static int kept_version;

void SetUnitySendMessage(unity_send_message fn) { send_message = fn; }
void SetPaid(int value) { paid = value; }

static void trace(const char *format, ...)
{
	va_list args;
	va_start(args, format);
	printf("mygamebridge: ");
	vprintf(format, args);
	printf("\n");
	fflush(stdout);
	va_end(args);
}

static void answer(const char *method, const char *message)
{
	if (send_message)
		send_message("NativeToUnity", method, message);
}

static void status(const char *method, int code)
{
	char message[32];
	snprintf(message, sizeof message, "{\"status\":%d}", code);
	answer(method, message);
}

static char *read_data(const char *name)
{
	const char *dir = getenv("MYGAMEBRIDGE_DATA");
	char path[4096];
	snprintf(path, sizeof path, "%s/%s", dir && *dir ? dir : DATA_DIR, name);
	FILE *file = fopen(path, "rb");
	if (!file)
		return NULL;
	fseek(file, 0, SEEK_END);
	long size = ftell(file);
	rewind(file);
	char *text = malloc(size + 1);
	text[fread(text, 1, size, file)] = 0;
	fclose(file);
	return text;
}

/* {"status":200,"<key>":<file>}, or 450 (no internet) when the file is missing. */
static void answer_data(const char *method, const char *file, const char *key)
{
	char *data = read_data(file);
	if (!data) {
		status(method, 450);
		return;
	}
	char *message = malloc(strlen(data) + strlen(key) + 32);
	sprintf(message, "{\"status\":200,\"%s\":%s}", key, data);
	answer(method, message);
	free(message);
	free(data);
}

static void store(const char *name, const char *method)
{
	trace("%s", name);
	status(method, paid ? 200 : 401);
}

void showRectBannerAds(void) { trace("showRectBannerAds"); }
void hideRectBannerAds(void) { trace("hideRectBannerAds"); }
void showSmallBannerAds(void) { trace("showSmallBannerAds"); }
void hideSmallBannerAds(void) { trace("hideSmallBannerAds"); }
void showRemindReviewApp(void) { trace("showRemindReviewApp"); }
void gameReady(void) { trace("gameReady"); }

void analyticsSendEvent(const char *category, const char *action, const char *label, int score)
{
	trace("analyticsSendEvent %s | %s | %s | %d", category, action, label, score);
}

void setAnalyticScreenName(const char *name) { trace("setAnalyticScreenName %s", name); }

void showInterstitialAd(void)
{
	trace("showInterstitialAd");
	status("responseResumeGameByPopupAds", 200);
}

void watchVideoAds(void)
{
	trace("watchVideoAds");
	status("responseLetWatchVideoAds", 200);
}

void buyRemoveAdsPackage(void) { store("buyRemoveAdsPackage", "responseBuyRemoveAdsPackage"); }
void buyUnlimitedCheckpointPackage(void) { store("buyUnlimitedCheckpointPackage", "responseBuyUnlimitedCheckpointPackage"); }
void buySkipLevelPackage(void) { store("buySkipLevelPackage", "responseBuySkipLevelPackage"); }

void restorePurchase(void)
{
	trace("restorePurchase");
	if (paid) {
		status("responseRestoreRemoveAdsPackage", 200);
		status("responseRestoreUnlimitedCheckpointsPackage", 200);
	}
	status("responseRestoreShowPopup", paid ? 200 : 401);
}

void connectToFB(void) { trace("connectToFB"); status("responseConnectToFB", 200); }
void logOutFB(void) { trace("logOutFB"); status("responseLogOutFB", 200); }
void rateGame(void) { trace("rateGame"); status("responseRateGame", 200); }
void shareGameWithFB(int level) { trace("shareGameWithFB %d", level); status("responseShareGameWithFB", 200); }
void setUnlockLevel(int level) { trace("setUnlockLevel %d", level); status("responseSetUnlockLevel", 200); }

void getFBFriendToInvite(void)
{
	trace("getFBFriendToInvite");
	answer_data("responseGetFBFriendToInvite", "friends.json", "friends");
}

void getFriendUnlockLevel(void)
{
	trace("getFriendUnlockLevel");
	answer_data("responseGetFriendUnlockLevel", "best_scores.json", "best_scores");
}

/* recipients is "a, b, c": the answer lists the same ids. */
void sendInviteFBRequest(const char *recipients)
{
	trace("sendInviteFBRequest %s", recipients);
	char *message = malloc(strlen(recipients) * 3 + 48);
	char *out = message + sprintf(message, "{\"status\":200,\"recipients\":[");
	const char *p = recipients;
	while (*p) {
		while (*p == ' ' || *p == ',')
			p++;
		size_t length = strcspn(p, ",");
		while (length > 0 && p[length - 1] == ' ')
			length--;
		if (length > 0)
			out += sprintf(out, "%s\"%.*s\"", out[-1] == '[' ? "" : ",", (int)length, p);
		p += length;
		p += strcspn(p, ",");
	}
	strcpy(out, "]}");
	answer("responseSendInviteFBRequest", message);
	free(message);
}

void syncGameAttributes(const char *attributes, int version)
{
	trace("syncGameAttributes %s %d", attributes, version);
	free(kept_attributes);
	kept_attributes = strdup(attributes);
	kept_version = version;
	status("responseSyncGameAttributes", 200);
}

void syncData(void)
{
	trace("syncData");
	const char *attributes = kept_attributes ? kept_attributes : "{}";
	char *message = malloc(strlen(attributes) + 80);
	sprintf(message, "{\"status\":200,\"game_version\":%d,\"game_attributes\":%s}", kept_version, attributes);
	answer("responseSyncData", message);
	free(message);
}

/* The server file is the whole reply: {"status", "config", "levels"}. */
void getLevelVersion(void)
{
	trace("getLevelVersion");
	char *data = read_data("server.json");
	if (!data) {
		status("responseGetLevelVersion", 450);
		return;
	}
	answer("responseGameConfig", data);
	answer("responseGetLevelVersion", data);
	free(data);
}
