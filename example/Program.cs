// The start: builds the scene, then turns each typed line into a button tap or `wait S` frames.
using System;
using System.Linq;
using UnityEngine;

Scene scene = new Scene();
scene.Load();
string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    Action tap;
    float seconds;
    if (scene.Buttons.TryGetValue(line, out tap))
        tap();
    else if (line.StartsWith("wait ") && float.TryParse(line.Substring(5), System.Globalization.CultureInfo.InvariantCulture, out seconds))
        scene.Wait(seconds);
    else
        Console.WriteLine("buttons: " + string.Join(" ", scene.Buttons.Keys) + ", wait S");
    Console.WriteLine("active: " + string.Join(" ", scene.Objects.Where(o => o.activeSelf).Select(o => o.name)));
    Console.WriteLine("labels: " + string.Join(" ", scene.Labels.Select(l => l.name + "=" + l.text)));
    Console.WriteLine("camera: " + (scene.Camera.webCamTexture.isPlaying ? "on" : "off"));
}
