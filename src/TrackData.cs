/*
 * Holds a track layout as TrackInfo plus a list of TrackObject entries, each an id with a local x,
 * y and z rotation. Parse and AddObject capture a layout from scene objects, and EncodeJSON and
 * DecodeJSON move it to and from single-quoted JSON text. MountTrack and MountTrackForEditor
 * rebuild the layout by loading one prefab per id from Resources and placing it under a track
 * object. Load records the matching category in lastCategoryLoaded, so the editor mount must read
 * that field straight after each Load call.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class TrackData {
    public TrackInfo info;
    public UnityScript.Lang.Array objects;
    private string lastCategoryLoaded;
    public TrackData() {
        info = (new TrackInfo());
        objects = (new UnityScript.Lang.Array());
    }
    public virtual void Parse(GameObject[] list) {
        // Appends one entry per object in list order; entries already held are kept.
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(list); i = checked (i + 1)) AddObject(list[i])
;    }
    public virtual void AddObject(GameObject gameObject) {
        TrackObject trackObject = (new TrackObject());
        // The object name becomes the id that Load later looks up, so it must match a prefab name.
        trackObject.id = gameObject.name;
        // Only local x, local y and the z rotation are kept; local z and scale are dropped.
        trackObject.posX = gameObject.transform.localPosition.x;
        trackObject.posY = gameObject.transform.localPosition.y;
        trackObject.rotation = gameObject.transform.localEulerAngles.z;
        objects.Push(trackObject);
    }
    public virtual GameObject CreateInstance(string id) {
        // Logs the id, then clones an object already present in the scene by name; unlike Load, it
        // does not read Resources.
        Debug.Log(id);
        return (GameObject) UnityEngine.Object.Instantiate(GameObject.Find(id));
    }
    public virtual GameObject Load(string id) {
        // Each lookup names its category in lastCategoryLoaded, which MountTrackForEditor reads.
        GameObject prefab = (Resources.Load((RuntimeServices.op_Addition(RuntimeServices.op_Addition(Category.DEFAULT, "/"), id))) as GameObject);
        lastCategoryLoaded = Category.DEFAULT;
        if (prefab == null) {
            prefab = (Resources.Load((RuntimeServices.op_Addition(RuntimeServices.op_Addition(Category.MODULE, "/"), id))) as GameObject);
            lastCategoryLoaded = Category.MODULE;
        }
        if (prefab == null) {
            prefab = (Resources.Load((RuntimeServices.op_Addition(RuntimeServices.op_Addition(Category.MODULE_SPECIAL, "/"), id))) as GameObject);
            lastCategoryLoaded = Category.MODULE_SPECIAL;
        }
        if (prefab == null) {
            prefab = (Resources.Load((RuntimeServices.op_Addition(RuntimeServices.op_Addition(Category.ITEM, "/"), id))) as GameObject);
            lastCategoryLoaded = Category.ITEM;
        }
        if (prefab == null) {
            prefab = (Resources.Load((RuntimeServices.op_Addition(RuntimeServices.op_Addition(Category.NPC, "/"), id))) as GameObject);
            lastCategoryLoaded = Category.NPC;
        }
        if (prefab == null) {
            prefab = (Resources.Load((RuntimeServices.op_Addition(RuntimeServices.op_Addition(Category.DECORATION, "/"), id))) as GameObject);
            lastCategoryLoaded = Category.DECORATION;
        }
        // An id present in several categories resolves to the earliest in the order DEFAULT,
        // MODULE, MODULE_SPECIAL, ITEM, NPC, DECORATION. If every lookup misses,
        // lastCategoryLoaded is left as DECORATION.
        return (UnityEngine.Object.Instantiate(prefab) as GameObject);
    }
    public virtual void MountTrack(GameObject track) {
        for (int i = 0; i < objects.length; i = checked (i + 1)) {
            TrackObject trackObject = (objects[i] as TrackObject);
            GameObject instance = Load(trackObject.id);
            // Naming the clone after its id means running Parse on the mounted track yields the
            // same ids.
            instance.name = trackObject.id;
            instance.transform.parent = track.transform;
            // x and y are written one at a time through copies of localPosition; local z stays
            // whatever it is after parenting.
            Vector3 position = instance.transform.localPosition;
            position.x = trackObject.posX;
            instance.transform.localPosition = position;
            position = instance.transform.localPosition;
            position.y = trackObject.posY;
            instance.transform.localPosition = position;
            Vector3 angles = instance.transform.localEulerAngles;
            angles.z = trackObject.rotation;
            instance.transform.localEulerAngles = angles;
        }
    }
    public virtual void MountTrackForEditor(GameObject track) {
        for (int i = 0; i < objects.length; i = checked (i + 1)) {
            TrackObject trackObject = (objects[i] as TrackObject);
            GameObject instance = Load(trackObject.id);
            instance.name = trackObject.id;
            instance.transform.parent = track.transform;
            Vector3 position = instance.transform.localPosition;
            position.x = trackObject.posX;
            instance.transform.localPosition = position;
            position = instance.transform.localPosition;
            position.y = trackObject.posY;
            instance.transform.localPosition = position;
            // Pieces whose prefab came from MODULE are pushed to local z 600; this relies on
            // lastCategoryLoaded from the Load call above.
            if (lastCategoryLoaded == Category.MODULE) {
                position = instance.transform.localPosition;
                position.z = 600;
                instance.transform.localPosition = position;
            }
            Vector3 angles = instance.transform.localEulerAngles;
            angles.z = trackObject.rotation;
            instance.transform.localEulerAngles = angles;
            // Layer 12, the two messages, the tag and EditablePiece mark each instance as
            // editable. The messages use DontRequireReceiver, so prefabs without SetAsSource or
            // SetCategory raise no error.
            GOTools.SetLayer(instance, 12);
            instance.SendMessage("SetAsSource", null, SendMessageOptions.DontRequireReceiver);
            instance.SendMessage("SetCategory", lastCategoryLoaded, SendMessageOptions.DontRequireReceiver);
            instance.tag = "TrackObject";
            instance.AddComponent("EditablePiece");
        }
    }
    public virtual string EncodeJSON() {
        string json = "{";
        json = RuntimeServices.op_Addition(json, "\n");
        // Appending string.Empty turns a null name into an empty string before single quotes are
        // escaped with a backslash.
        json = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition("'name':'", (info.name + string.Empty).Replace("'", "\\'")), "',"));
        json = RuntimeServices.op_Addition(json, "\n");
        json = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition("'scenario':'", (info.scenario + string.Empty).Replace("'", "\\'")), "',"));
        json = RuntimeServices.op_Addition(json, "\n");
        // Every number is written as a quoted string; DecodeJSON parses these back from text.
        json = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition("'targetScore':'", info.targetScore), "',"));
        json = RuntimeServices.op_Addition(json, "\n");
        json = RuntimeServices.op_Addition(json, "'objects':[");
        for (int i = 0; i < objects.length; i = checked (i + 1)) {
            TrackObject trackObject = (objects[i] as TrackObject);
            json = RuntimeServices.op_Addition(json, "{");
            json = RuntimeServices.op_Addition(json, "\n");
            json = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition("'id':'", trackObject.id), "',"));
            json = RuntimeServices.op_Addition(json, "\n");
            json = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition("'posX':'", trackObject.posX), "',"));
            json = RuntimeServices.op_Addition(json, "\n");
            json = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition("'posY':'", trackObject.posY), "',"));
            json = RuntimeServices.op_Addition(json, "\n");
            json = RuntimeServices.op_Addition(json, RuntimeServices.op_Addition(RuntimeServices.op_Addition("'rotation':'", trackObject.rotation), "'"));
            json = RuntimeServices.op_Addition(json, "\n");
            // Commas separate the entries, with none after the last; with no objects the output
            // reads "'objects':[]". One object "A" at 1, 2 with rotation 0 gives
            // {'id':'A','posX':'1','posY':'2','rotation':'0'} split over lines.
            if (i == checked (objects.length - 1)) json = RuntimeServices.op_Addition(json, "}");
            else json = RuntimeServices.op_Addition(json, "},");
        }
        json = RuntimeServices.op_Addition(json, "]");
        json = RuntimeServices.op_Addition(json, "\n");
        json = RuntimeServices.op_Addition(json, "}");
        return json;
    }
    public virtual void DecodeJSON(string json) {
        // Replaces any loaded layout entirely instead of merging with it.
        info = (new TrackInfo());
        objects = (new UnityScript.Lang.Array());
        // Expects a Hashtable root whose "objects" value is a UnityScript Array of Hashtables with
        // id, posX, posY and rotation.
        Hashtable data = (JSONParse.JSONParse(json) as Hashtable);
        info.name = (data["name"] as string);
        info.scenario = (data["scenario"] as string);
        // If targetScore is missing or empty the score becomes 1000, an explicit 0 becomes 900,
        // and any other value is parsed as an integer; so "0" yields 900 while "" yields 1000.
        if (!(RuntimeServices.EqualityOperator(data["targetScore"], string.Empty)) && !(RuntimeServices.EqualityOperator(data["targetScore"], null))) {
            info.targetScore = int.Parse((data["targetScore"] as string));
            if (info.targetScore == 0) info.targetScore = 900;
        }
        else info.targetScore = 1000;
        // A missing or empty name is replaced with TrackInfo.GetUniqueName().
        if (info.name == string.Empty || info.name == null) info.name = TrackInfo.GetUniqueName();
        for (int i = 0; i < (data["objects"] as UnityScript.Lang.Array).Count; i = checked (i + 1)) {
            Hashtable entry = ((data["objects"] as UnityScript.Lang.Array)[i] as Hashtable);
            TrackObject trackObject = (new TrackObject());
            // Each value is turned into text by appending string.Empty, so the quoted numbers
            // EncodeJSON writes parse back with float.Parse.
            trackObject.id = RuntimeServices.op_Addition(entry["id"], string.Empty);
            trackObject.posX = float.Parse(RuntimeServices.op_Addition(entry["posX"], string.Empty));
            trackObject.posY = float.Parse(RuntimeServices.op_Addition(entry["posY"], string.Empty));
            trackObject.rotation = float.Parse(RuntimeServices.op_Addition(entry["rotation"], string.Empty));
            objects.Push(trackObject);
        }
    }
    public virtual void Main() {
    }
}
