/*
 * The start: loads the scene, then hands over to the engine stand-in's player loop, which reads one
 * command a line from standard input (see README.md).
 */
using System;
using UnityEngine;

MainScene.Build();
Player.Run(Console.In);
