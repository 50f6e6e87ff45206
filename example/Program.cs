// The host's part: it loads the story (Scenes.cs), then turns each typed line (see README.md)
// into the engine's events and frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Builds scene 0, the story, after resetting the engine; no frame runs until a wait, key or click
// line comes in.
Scenes.Start(0);
// Reading stops at end of input, when ReadLine gives null.
for (string line; (line = Console.ReadLine()) != null;)
{
    // Empty entries are dropped, so extra spaces make no empty words, and a blank line gives none
    // and is passed over.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        if (words.Length > 0)
        {
            Run(words);
        }
    }
    catch (Exception e)
    {
        // An error from parsing, a lookup or a missing word ends only this line; the next line is
        // still read.
        Console.WriteLine($"skipped \"{line}\": {e.Message}");
    }
}

static void Run(string[] words)
{
    switch (words[0])
    {
        case "wait":
            // Each step is one frame of 0.02 s, so "wait 1" runs 50 frames.
            Engine.Wait(Number(words, 1));
            break;
        case "key":
            // Only names that the KeyCode enum has will parse. The press lasts just the one frame
            // run here, since each Step clears the pressed set at its end.
            Engine.Press(Enum.Parse<KeyCode>(Word(words, 1)).ToString());
            Engine.Step(0.02f);
            break;
        case "click":
            // The position is set before the press so that scripts reading it in the same frame
            // see the click's point.
            Input.mousePosition = new Vector3(Number(words, 1), Number(words, 2), 0);
            Engine.Press("Fire1");
            Engine.Step(0.02f);
            break;
        case "call":
            // Words after the method name are parsed as ints, so "call Player M 5" looks for a
            // one-argument M on Player's scripts.
            Call(Find(words), Word(words, 2), words.Skip(3).Select(word => (object)int.Parse(word)).ToArray());
            break;
        case "set":
            // The script is matched by its type's short name; when there are two of one type, the
            // first is set.
            Component script = Find(words).GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == Word(words, 2))
                ?? throw new FormatException("no script " + words[2]);
            FieldInfo field = script.GetType().GetField(Word(words, 3)) ?? throw new FormatException("no field " + words[3]);
            // Invariant culture keeps "0.5" a half. A field of a Unity object type cannot be set
            // this way, and the line is skipped.
            field.SetValue(script, Convert.ChangeType(Word(words, 4), field.FieldType, CultureInfo.InvariantCulture));
            break;
        case "pref":
            PlayerPrefs.SetInt(Word(words, 1), int.Parse(Word(words, 2)));
            break;
        case "show":
            // The rest of the line is joined back into one name, so "show Main Camera" finds the
            // object named Main Camera.
            Show(Find(new[] { "show", string.Join(' ', words.Skip(1)) }));
            break;
        default:
            throw new FormatException("unknown word " + words[0]);
    }
}

// Word positions in the message count from 1: a missing index 2 reports "missing word 3".
static string Word(string[] words, int index) => index < words.Length ? words[index] : throw new FormatException("missing word " + (index + 1));

// Invariant culture reads the dot as the decimal point whatever the machine's locale.
static float Number(string[] words, int index) => float.Parse(Word(words, index), CultureInfo.InvariantCulture);

// When several objects share a name, such as each level's Camera, Engine.Find gives an active one
// first.
static GameObject Find(string[] words) => Engine.Find(Word(words, 1)) ?? throw new FormatException("no object " + words[1]);

/// <summary>Calls a public method of the object's scripts, as a UI button or event does.</summary>
static void Call(GameObject go, string name, object[] args)
{
    // Scripts are tried in component order, and only the first with a matching method is called.
    foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
    {
        // Methods are matched by name and parameter count only, not by parameter types.
        MethodInfo method = script.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
        if (method != null)
        {
            try
            {
                object result = method.Invoke(script, args);
                if (method.ReturnType != typeof(void))
                {
                    Console.WriteLine($"{name} returned {result}");
                }
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown inside the called method is printed through the engine log
                // instead of skipping the line.
                Engine.Report(e.InnerException);
            }
            return;
        }
    }
    throw new FormatException($"no method {name} on {go.name}");
}

/// <summary>Prints the object's place and its scripts' public fields of simple types.</summary>
static void Show(GameObject go)
{
    Console.WriteLine($"{go.name}: active {go.activeSelf}, position {go.transform.position}, angles {go.transform.eulerAngles}, children {go.transform.childCount}");
    foreach (Component component in go.GetComponents<Component>().Skip(1))
    {
        // Public fields and the enabled property are listed. Unity object values print as their
        // name, or as none when they test false. Anything that is not a string or a primitive is
        // dropped, such as a vector, an array or a missing enabled property.
        var values = component.GetType().GetFields().Select(f => (f.Name, value: f.GetValue(component)))
            .Append((Name: "enabled", value: component.GetType().GetProperty("enabled")?.GetValue(component)))
            .Select(p => (p.Name, value: p.value is UnityEngine.Object obj ? (obj ? obj.name : "none") : p.value))
            .Where(p => p.value is string || (p.value != null && p.value.GetType().IsPrimitive));
        Console.WriteLine($"  {component.GetType().Name} " + string.Join(", ", values.Select(p => $"{p.Name} {p.value}")));
    }
}
