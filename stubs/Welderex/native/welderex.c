/* Stand-in for the native side of the Welderex SDK (the library the binding reaches with [DllImport("Welderex")]).
 * The binding registers a callback under the id it took from Core.currentCallbackID before each Java call; the
 * Java-side stand-in answers by firing that id once with the result. The build compiles this file with gcc. */
#include <stdlib.h>

typedef struct { int id; const char *message; } WelderexError;
typedef struct { int size; void *array; } WelderexArray;

typedef void (*ActionCallback)(int success, WelderexError error, const char *itemId, int action);
typedef void (*ObjectCallback)(int success, WelderexError error, void *object);
typedef void (*ArrayCallback)(int success, WelderexError error, WelderexArray array);

typedef struct Entry { int id; void *callback; struct Entry *next; } Entry;

static Entry *actions, *objects, *arrays;

static void keep(Entry **list, void *callback, int id)
{
	Entry *entry = malloc(sizeof(Entry));
	entry->id = id;
	entry->callback = callback;
	entry->next = *list;
	*list = entry;
}

/* Takes the callback kept under the id out of the list, so that it fires once. */
static void *take(Entry **list, int id)
{
	for (Entry **at = list; *at; at = &(*at)->next) {
		if ((*at)->id == id) {
			Entry *found = *at;
			void *callback = found->callback;
			*at = found->next;
			free(found);
			return callback;
		}
	}
	return NULL;
}

void setActionCallback(ActionCallback callback, int uniqueActionID) { keep(&actions, (void *)callback, uniqueActionID); }
void setGetObjectFinished(ObjectCallback callback, int uniqueActionID) { keep(&objects, (void *)callback, uniqueActionID); }
void setGetObjectArrayFinished(ArrayCallback callback, int uniqueActionID) { keep(&arrays, (void *)callback, uniqueActionID); }

int fireAction(int uniqueActionID, int success, WelderexError error, const char *itemId, int action)
{
	ActionCallback callback = (ActionCallback)take(&actions, uniqueActionID);
	if (!callback) return 0;
	callback(success, error, itemId, action);
	return 1;
}

int fireGetObject(int uniqueActionID, int success, WelderexError error, void *object)
{
	ObjectCallback callback = (ObjectCallback)take(&objects, uniqueActionID);
	if (!callback) return 0;
	callback(success, error, object);
	return 1;
}

int fireGetObjectArray(int uniqueActionID, int success, WelderexError error, WelderexArray array)
{
	ArrayCallback callback = (ArrayCallback)take(&arrays, uniqueActionID);
	if (!callback) return 0;
	callback(success, error, array);
	return 1;
}
