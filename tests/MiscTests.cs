using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TELRATEC.APB.Game.Action;
using Path = System.IO.Path;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace APB.Tests
{
	public class MiscTests
	{
		static readonly Vector3 A = new Vector3(0, 0, 0), B = new Vector3(3, 4, 0), C = new Vector3(3, 10, 0);

		static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual); }

		[Fact]
		public void ScreenshotKeysWritePngsBesideTheDataFolder()
		{
			Play.Start("Level1");
			var before = Application.dataPath;
			var temp = Directory.CreateTempSubdirectory("apb-shots").FullName;
			try
			{
				Host.SetDataPath(Path.Combine(temp, "Assets"));
				// A run before this one saved the first of each: they are kept.
				Directory.CreateDirectory(Path.Combine(temp, "Screenshots"));
				var earlier = new[] { "testscreen-0.png", "Screenshots/Screenshot-0.png" };
				foreach (var file in earlier)
					File.WriteAllText(Path.Combine(temp, file), "earlier");
				Host.Build(() => new GameObject("Camera Tools").AddComponent<ScreenShot>().gameObject.AddComponent<TakeScreenShot>());
				Play.Tap(KeyCode.K);
				Play.Tap(KeyCode.K);
				Play.Tap(KeyCode.Space);
				Assert.All(earlier, file => Assert.Equal("earlier", File.ReadAllText(Path.Combine(temp, file))));
				foreach (var file in new[] { "testscreen-1.png", "testscreen-2.png", "Screenshots/Screenshot-1.png" })
				{
					var png = File.ReadAllBytes(Path.Combine(temp, file));
					Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
					Assert.Equal((Screen.width, Screen.height), ((png[18] << 8) | png[19], (png[22] << 8) | png[23]));
				}
				Assert.Empty(Host.Exceptions);
			}
			finally
			{
				Host.SetDataPath(before);
				Directory.Delete(temp, true);
			}
		}

		[Fact]
		public void FpsDebugShowsTheSmoothedFrameTimeOfTheFramesBefore()
		{
			Play.Start("Level1");
			Text text = null;
			Host.Build(() => { var readout = new GameObject("FPS"); text = readout.AddComponent<Text>(); readout.AddComponent<FPSDebug>(); });
			Host.Step(3);
			// Frames of 0.02 s, averaged 10 % a frame from 0: 0.002, then 0.0038.
			Assert.Equal("3.8 ms (263 fps)", text.text);
		}

		[Fact]
		public void APathRebuildsOnEnableInterpolatesAndDrawsWhenAsked()
		{
			Play.Start("Level1");
			TELRATEC.APB.Game.Action.Path path = null;
			Host.Build(() =>
			{
				var mover = new GameObject("Path");
				mover.transform.position = new Vector3(10, 0, 0);
				path = mover.AddComponent<TELRATEC.APB.Game.Action.Path>();
				Host.Set(path.controller, "_points", new List<Vector3> { A, B, C });
			});
			var line = path.controller;
			Assert.Equal(11f, line.PathLength);
			Near(new Vector3(1.5f, 2, 0), line.InterpolatePosition(2.5f, PathController.PathInterpolator.Linear));
			Near(new Vector3(3, 7, 0), line.InterpolatePosition(8, PathController.PathInterpolator.Linear));
			Near(new Vector3(0.46875f, 0.625f, 0), line.InterpolatePosition(1.25f, PathController.PathInterpolator.LinearSmooth));
			// Catmull-Rom through A, B, C with the ends repeated; the smooth one eases mu in and out first.
			Near(new Vector3(1.5f, 1.625f, 0), line.InterpolatePosition(2.5f, PathController.PathInterpolator.Curved));
			Near(new Vector3(0.3327942f, 0.3819275f, 0), line.InterpolatePosition(1.25f, PathController.PathInterpolator.CurvedSmooth));
			line.Continuous = true;
			Assert.Equal(11 + Mathf.Sqrt(109), line.PathLength, 4);
			line.Continuous = false;
			// A distance past either end stops an open path at that end, and wraps a closed loop (below).
			Near(C, line.InterpolatePosition(30));
			Near(A, line.InterpolatePosition(-1));

			Assert.Empty(Host.DrawGizmos());
			path.DebugDraw = true;
			var lines = Host.DrawGizmos();
			Assert.Equal(11, lines.Count);
			Assert.All(lines, l => Assert.Equal(Color.red, l.color));
			Assert.Equal(path.transform.position, lines[0].from);
			Near(path.transform.position + C, lines.Last().to);
			Assert.Equal(Color.white, Gizmos.color);
			// The gizmo pass looked up the path's end; the search must not trust that index once a point is removed.
			line.RemoveAt(2);
			Near(new Vector3(1.5f, 2, 0), line.InterpolatePosition(2.5f));
			// A closed loop's end is back at its first point, and the gizmo pass draws its last segment.
			Host.Set(line, "_points", new List<Vector3> { A, new Vector3(4, 0, 0), new Vector3(4, 4, 0), new Vector3(0, 4, 0) });
			line.Continuous = true;
			line.Setup();
			foreach (PathController.PathInterpolator kind in Enum.GetValues(typeof(PathController.PathInterpolator)))
				Near(A, line.InterpolatePosition(16, kind));
			Near(new Vector3(1, 0, 0), line.InterpolatePosition(17));
			Near(new Vector3(0, 1, 0), line.InterpolatePosition(-1));
			Assert.Equal(16, Host.DrawGizmos().Count);
		}

		[Fact]
		public void ThePathsDistanceTableFollowsAddedInsertedRemovedAndSetPoints()
		{
			var path = new PathController();
			var steps = new Action[]
			{
				() => path.Add(A), () => path.Add(B), () => path.Add(C), () => path.Add(new Vector3(-2, 6, 0)),
				() => path.Insert(2, new Vector3(6, 6, 0)), () => path.RemoveAt(1), () => path.Remove(C),
				() => path.RemoveAt(path.Count - 1), () => path.Add(C), () => path[1] = new Vector3(5, 1, 0),
			};
			foreach (var step in steps)
			{
				step();
				var rebuilt = new PathController(path.ToList());
				foreach (var closed in new[] { false, true })
				{
					path.Continuous = rebuilt.Continuous = closed;
					Assert.Equal(rebuilt.PathLength, path.PathLength, 4);
					// From the end back: the search starts at the segment found last, which a shrunk table may no longer hold.
					for (float d = path.PathLength - 0.5f; d > 0; d -= 1.5f)
						Near(rebuilt.InterpolatePosition(d), path.InterpolatePosition(d));
				}
			}
		}
	}
}
