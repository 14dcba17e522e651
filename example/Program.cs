using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads one line a step: a number of frames, then the names held for them (Horizontal=1, Action, Fire1, r),
/// runs those frames at 50 a second and prints the state.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Host.Reset();
		PlayerScript player; MGSCamera cam; SoldierAI guard;
		Level.Build(out player, out cam, out guard);
		var held = new List<string>();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int frames;
			if (words.Length == 0 || !int.TryParse(words[0], out frames)) continue;
			var now = words.Skip(1).Select(w => w.Split('=')).ToList();
			foreach (string name in held.Where(h => !now.Any(w => w[0] == h))) Input.Set(name, 0);
			held = now.Select(w => w[0]).ToList();
			foreach (var w in now) Input.Set(w[0], w.Length > 1 ? float.Parse(w[1], CultureInfo.InvariantCulture) : 1);
			for (int i = 0; i < frames; i++) Host.Step(0.02f);
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "t={0:F2} player={1} grounded={2} grapple={3} held={4} weapon={5} camera={6} guard={7} alert={8:F2}",
				Time.time, player.transform.position, player.grounded, player.grappleState, player.held,
				player.myCurrentWeapon.GetType().Name, cam.transform.position, guard.transform.position, guard.alertThreshhold));
		}
	}
}
