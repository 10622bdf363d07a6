// The example host: loads the town and plays it from typed lines (see README.md).
using System;
using UnityEngine;

Town.Load();
foreach (var g in Engine.scene) Console.WriteLine(g.name + " " + g.transform.position);
for (string line; (line = Console.ReadLine()) != null;) Town.Play(line);
