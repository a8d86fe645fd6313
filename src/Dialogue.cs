/*
 * Runs a scripted conversation as an application process. A DialogueDef's phrases are shown one
 * balloon at a time near each phrase's owner object, and advance on Return or Space or after a
 * timeout based on length. Phrases containing '*' are run as script commands instead of being
 * shown. While the dialogue runs, accessibility is switched off and the indicator is hidden; End
 * restores both, stops the process and clears focus. DialogueDef and PhraseDef are the
 * XML-serializable shapes the phrases are read from.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;

using XMLScript;

public class Dialogue : Process {
    /// <summary>
    /// Sets def before Initialize because Initialize reads the first phrase at once.
    /// </summary>
    public static void CreateFromDef(DialogueDef _def) {
        Dialogue dialogue = new Dialogue();
        dialogue.def = _def;
        dialogue.Initialize();
        ApplicationManager.Run(dialogue);
    }

    public DialogueDef def;
    protected IAccessibilityManager _accessibilityManager;
    public Vector3 LineStart;
    public Vector3 LineEnd;
    /// <summary>
    /// Seconds since the current phrase began; reset to 0 on every advance.
    /// </summary>
    protected float _time;
    /// <summary>
    /// Index of the phrase being shown; reaching Phrases.Count ends the dialogue.
    /// </summary>
    protected int _count;
    protected GameObject _baloon;
    /// <summary>
    /// Whole seconds the current balloon stays before it auto-advances, set by CreateBaloon.
    /// </summary>
    protected int _lastPhraseDuration = 1;

    public override void Initialize() {
        base.Initialize();
        // The first phrase is shown directly without RunScript, so a '*' phrase at index 0 appears
        // as text. An empty Phrases list throws on this index.
        CreateBaloon(def.Phrases[0]);
        AccessibilityManager.Active = false;
		GameObject.Find ("AccessibileCurrentIndicator").renderer.enabled = false;
    }

    public override void Update() {
        // Catches an index already past the list, e.g. after a key press advanced beyond the last
        // phrase on the previous frame.
        if (_count >= def.Phrases.Count) {
            End();
            return;
        }
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space)) {
            // Key presses within 0.3 s of the last advance are ignored, so a burst of presses
            // cannot skip several phrases.
            if (_time > 0.3f) {
                _count++;
                // A script phrase runs its commands and creates no balloon, so the previous
                // balloon stays on screen.
                if (_count < def.Phrases.Count && !RunScript(def.Phrases[_count].Text)) {
                    CreateBaloon(def.Phrases[_count]);
                }
                _time = 0;
                return;
            }
        }
        // The base update and the timer run only on frames with no accepted key advance.
        base.Update();
        _time += Time.deltaTime;
        // With _lastPhraseDuration 3, the phrase moves on once more than 3 s have passed.
        if (_time > _lastPhraseDuration) {
            _count++;
            if (_count >= def.Phrases.Count) {
                End();
                return;
            }
            if (!RunScript(def.Phrases[_count].Text)) {
                CreateBaloon(def.Phrases[_count]);
            }
            _time = 0;

        }
    }

    /// <summary>
    /// Returns true only when the original text contains '*' and at least one non-blank
    /// ';'-separated command exists. Each command is looked up and called, and the result is true
    /// even when a lookup returns null. Aliases are applied to the copy with '*' removed before
    /// splitting.
    /// </summary>
    public bool RunScript(string scriptString) {
        bool ret = false;
        string scriptSTR = scriptString;
        scriptSTR=scriptSTR.Replace("*", string.Empty).Replace("*", string.Empty);
        IScriptManager sm = ApplicationManager.Services.Get<IScriptManager>() as IScriptManager;

        sm.ApplyAliases(ref scriptSTR);

        if (scriptString.Contains("*")) {
            Debug.Log("DIALOGUE SCRIPT" + scriptString);

            string[] scripts = scriptSTR.Split(';');

            foreach (string scriptLine in scripts) {
                if (scriptLine == null) {
                    continue;
                }
                if (scriptLine.Trim() == string.Empty) {
                    continue; }

                Debug.Log("DIALOGUE SCRIPT>>>" + scriptLine);

                string line = scriptLine.Replace(";", string.Empty);
                line = line.Trim();
                ScriptMethodInstance method = ScriptManager.Locator.GetMethod(line);
                if (method != null) method.Call();
                ret = true;
            }

        }

        return ret;
    }

    protected void CreateBaloon(PhraseDef phrase) {
        // Only one balloon exists at a time; the previous one is destroyed first.
        if (_baloon != null) { GameObject.Destroy(_baloon); }
        // Any exception, such as when no object is named phrase.Owner, is logged and the dialogue
        // keeps running.
        try {
            string str = CommonUtils.WordWrap(phrase.Text, 30);
            // Duration grows one second per 20 characters of wrapped text: 45 characters give 1 +
            // (int)2.25 = 3 seconds.
            _lastPhraseDuration = 1 + (int)(str.Length / 20f);

            _baloon = new GameObject();
            _baloon.transform.parent = Camera.main.transform;
            GUI3DScale9 gui3DScale9 = new GUI3DScale9();
            gui3DScale9.CreateFromImage("Textures/hudDialogueBaloon", new Rect(50, 50, 156, 156));

            gui3DScale9.BorderFactor = .08f;
            GameObject txtGO = GameObject.Instantiate(Resources.Load("Templates/BaloonText")) as GameObject;

            txtGO.GetComponent<TextMesh>().text = str;
            BoxCollider bc = txtGO.AddComponent<BoxCollider>();
            GameObject owner = GameObject.Find(phrase.Owner);

            Vector2 scrPos = Camera.main.WorldToScreenPoint(owner.transform.position);

            // The balloon sits 120 pixels above the owner's screen position, at a fixed camera
            // depth.
            scrPos.y += 120;
            Vector3 gridPos = Camera.main.ScreenToWorldPoint(new Vector3(scrPos.x, scrPos.y, 0.4083443f));

            // Scale follows the text collider size with minimums of 0.025 in Y and 0.05 in X; a
            // size.x of 10 gives 0.02, which is raised to 0.05.
            float scaleY = (bc.size.y / 500f) + .01f;
            scaleY = scaleY > .025f ? scaleY : .025f;
            float scaleX = bc.size.x / 500f;
            scaleX = scaleX > .05f ? scaleX : .05f;
            gui3DScale9.GameObject.transform.position = gridPos;
            gui3DScale9.GameObject.transform.localScale = new Vector3(scaleX,
                scaleY,
                .025f);
            gui3DScale9.GameObject.transform.parent = _baloon.transform;
            gui3DScale9.Update();

            // The text is offset right and down by 1.5 times the balloon scale, and moved 0.01
            // along -Z.
            txtGO.transform.position = gridPos + Vector3.right * 3 / 2 * gui3DScale9.GameObject.transform.localScale.x + Vector3.down * 3 / 2 * gui3DScale9.GameObject.transform.localScale.y + Vector3.back / 100;
            txtGO.transform.localScale = new Vector3(5, 5, 50) / 1000f;

            txtGO.transform.parent = _baloon.transform;
            gui3DScale9.GameObject.AddComponent<DrawCurveDecorator>().Target = owner;
        } catch (Exception e) {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Reverses what Initialize changed, stops this process and clears the accessibility focus.
    /// </summary>
    public void End() {
        if (_baloon != null) { GameObject.Destroy(_baloon); }
		GameObject.Find ("AccessibileCurrentIndicator").renderer.enabled = true;
        AccessibilityManager.Active = true;
        ApplicationManager.Stop(this);
        AccessibilityManager am = ApplicationManager.Services.Get<IAccessibilityManager>() as AccessibilityManager;

        am.SetFocus(null);

    }
}

/// <summary>
/// Root of the dialogue XML; the list order of Phrases is the display order.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("Dialogue")]
public class DialogueDef {
    public DialogueDef() {
    }

    public List<PhraseDef> Phrases { get; set; }
}

[System.Xml.Serialization.XmlTypeAttribute("Phrase")]
public class PhraseDef {
    public PhraseDef() {
    }

    [System.Xml.Serialization.XmlAttributeAttribute("Owner")]
    public string Owner { get; set; }

    /// <summary>
    /// The phrase text is the element's inner text; a '*' in it marks the phrase as script.
    /// </summary>
    [System.Xml.Serialization.XmlTextAttribute()]
    public string Text { get; set; }
}
