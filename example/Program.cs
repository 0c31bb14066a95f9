using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The host: loads the arena, feeds the input script (lines "SECONDS NAME VALUE" or
// "SECONDS Mouse X Y") and runs frames until Reset quits or 300 s of game time pass.
var steps = new List<(float time, string name, float x, float y)>();
var lines = args.Length > 0 ? File.ReadAllLines(args[0]) : new string[0];
for (int i = 0; i < lines.Length; i++)
{
    var words = lines[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith("#")) continue;
    bool mouse = words.Length > 1 && words[1] == "Mouse";
    float time = 0, x = 0, y = 0;
    if (words.Length != (mouse ? 4 : 3) || !Number(words[0], out time) || !Number(words[2], out x) || mouse && !Number(words[3], out y))
    {
        Console.Error.WriteLine($"line {i + 1}: cannot parse \"{lines[i]}\"");
        return 1;
    }
    steps.Add((time, words[1], x, y));
}
steps = steps.OrderBy(s => s.time).ToList();

Engine.AddScene("Arena", Arena.Build);
Engine.Start("Arena");
int next = 0;
while (!Engine.quit && Time.time < 300)
{
    for (; next < steps.Count && steps[next].time <= Time.time + 1 / 60f + 1e-4f; next++)
    {
        var step = steps[next];
        if (step.name == "Mouse") Input.mousePosition = new Vector3(step.x, step.y, 0);
        else Input.Set(step.name, step.x);
    }
    int second = (int)(Time.time + 1e-4f);
    Engine.Frame();
    if ((int)(Time.time + 1e-4f) > second) Status();
}
return 0;

static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

// Time, each live player's position, the cursor, the score texts, the camera and the winner.
static void Status()
{
    var parts = new List<string> { $"{Time.time:0}s" };
    parts.AddRange(GameObject.FindGameObjectsWithTag("Player").Select(p => $"{p.name} {p.transform.position}"));
    parts.Add($"Cursor {GameObject.Find("Cursor").transform.position}");
    parts.AddRange(Arena.players.Select(name => $"{name} \"{GameObject.Find(name + " Text").GetComponent<Text>().text}\""));
    var camera = Camera.main;
    parts.Add($"Camera {camera.transform.position} size {camera.orthographicSize:0.00} winner {camera.GetComponent<CameraScript>().winner}");
    Console.WriteLine(string.Join(" | ", parts));
}
