// Stand-in for the Unity engine: the player loop. It runs the scene that the start built, frame by
// frame, driven by the commands of HOST.md read from a file (the first argument) or standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		static readonly List<(int frame, Action action)> later = new List<(int, Action)>();

		/// <summary>For the stand-ins of outside services: runs an answer on the next frame.</summary>
		internal static void NextFrame(Action action) { later.Add((Time.frameCount + 1, action)); }

		/// <summary>
		/// Unlike Unity, which steps frames on its own clock, frames here advance only when a
		/// command asks for them, so nothing runs between commands, and the run ends when the
		/// commands run out, a quit command comes or the application asks to quit.
		/// </summary>
		public static void Run(string[] args)
		{
			TextReader commands = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			Scene.Load();
			string line;
			while (!Application.quitRequested && (line = commands.ReadLine()) != null)
			{
				int hash = line.IndexOf('#');
				string[] p = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (p.Length == 0) continue;
				Console.WriteLine("> " + string.Join(" ", p));
				try { if (!Command(p)) break; }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static bool Command(string[] p)
		{
			switch (p[0])
			{
				case "frames": for (int i = int.Parse(p[1]); i > 0 && !Application.quitRequested; i--) Frame(); break;
				case "down": Mouse(F(p[1]), F(p[2]), true); Input.down = true; Frame(); Input.down = false; break;
				case "move": Mouse(F(p[1]), F(p[2]), true); Frame(); break;
				case "up": Up(F(p[1]), F(p[2])); break;
				case "tap": Command(new[] { "down", p[1], p[2] }); Up(F(p[1]), F(p[2])); break;
				case "drag":
					{
						float x1 = F(p[1]), y1 = F(p[2]), x2 = F(p[3]), y2 = F(p[4]);
						int n = p.Length > 5 ? int.Parse(p[5]) : 10;
						Command(new[] { "down", p[1], p[2] });
						for (int i = 1; i <= n; i++) { Mouse(x1 + (x2 - x1) * i / n, y1 + (y2 - y1) * i / n, true); Frame(); }
						Up(x2, y2);
						break;
					}
				case "pinch":
					{
						float[] v = p.Skip(1).Take(8).Select(F).ToArray();
						int n = p.Length > 9 ? int.Parse(p[9]) : 10;
						for (int i = 0; i <= n; i++)
						{
							float t = i / (float)n;
							Input.touchList = new[] {
								new Touch { fingerId = 0, position = new Vector2(v[0] + (v[4] - v[0]) * t, v[1] + (v[5] - v[1]) * t), phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved },
								new Touch { fingerId = 1, position = new Vector2(v[2] + (v[6] - v[2]) * t, v[3] + (v[7] - v[3]) * t), phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved } };
							Input.mouse = Input.touchList[0].position;
							Frame();
						}
						Input.touchList = new Touch[0];
						Frame();
						break;
					}
				case "key": Input.escape = p[1] == "escape"; Frame(); Input.escape = false; break;
				case "press": Press(p[1], p[2], p.Length > 3 ? string.Join(" ", p.Skip(3)) : null); Frame(); break;
				case "pause": case "resume": Broadcast("OnApplicationPause", p[0] == "pause"); Frame(); break;
				case "focus": Broadcast("OnApplicationFocus", bool.Parse(p[1])); Frame(); break;
				case "shot": Shot(p[1]); break;
				case "ui": PrintUI(); break;
				case "quit": return false;
				default: Console.WriteLine("unknown command " + p[0]); break;
			}
			return true;
		}

		static void Mouse(float x, float y, bool held) { Input.mouse = new Vector3(x, y, 0); Input.held = held; }
		static void Up(float x, float y) { Mouse(x, y, false); Input.up = true; Frame(); Input.up = false; }

		internal static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour mb in Scene.Running()) Scene.Call(mb, message, arg);
		}

		/// <summary>One frame: answers due, OnMouseDown, Start, Update, coroutines, then destroys.</summary>
		internal static void Frame()
		{
			var due = later.Where(l => l.frame <= Time.frameCount).ToList();
			later.RemoveAll(due.Contains);
			foreach (var l in due)
				try { l.action(); } catch (Exception e) { Debug.LogException(e); }
			if (Input.down) SendMouseDown();
			foreach (MonoBehaviour mb in Scene.Running())
				if (!mb.started) { mb.started = true; Scene.Call(mb, "Start"); }
			foreach (MonoBehaviour mb in Scene.Running())
				if (mb.started) Scene.Call(mb, "Update");
			foreach (Coroutine co in Scene.coroutines.ToArray())
				if (!co.done && Scene.coroutines.Contains(co) && co.Ready()) co.Advance();
			Scene.coroutines.RemoveAll(co => co.done);
			Object[] dead = Scene.pendingDestroy.ToArray();
			Scene.pendingDestroy.Clear();
			foreach (Object o in dead) Scene.DestroyNow(o);
			Time.frameCount++;
		}

		static void SendMouseDown()
		{
			Camera cam = Camera.main;
			if (cam == null) return;
			Vector3 world = cam.ScreenToWorldPoint(Input.mousePosition);
			Collider2D hit = Scene.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>())
				.Where(c => c.enabled && c.OverlapPoint(world))
				.OrderBy(c => c.GetComponent<SpriteRenderer>()?.sortingLayerID ?? 0).ThenBy(c => c.GetComponent<SpriteRenderer>()?.sortingOrder ?? 0)
				.LastOrDefault();
			if (hit != null) hit.gameObject.SendMessage("OnMouseDown");
		}

		/// <summary>What a button wired to OBJECT.METHOD does; the object may be inactive.</summary>
		static void Press(string objectName, string method, string arg)
		{
			// Unlike a Unity button, which cannot be clicked while its object is inactive, press
			// falls back to an inactive object of that name, needs no Button on it, and calls the
			// method on the first component that has one.
			GameObject target = FindAny(objectName);
			if (target == null) { Console.WriteLine("press: no object " + objectName); return; }
			foreach (Component c in target.components.ToArray())
			{
				MethodInfo m = Scene.Method(c.GetType(), method);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] values = ps.Length == 0 ? new object[0] : new[] { Convert(arg, ps[0].ParameterType) };
				try { m.Invoke(c, values); }
				catch (Exception e) { Debug.LogException(e); }
				return;
			}
			Console.WriteLine("press: no method " + method + " on " + objectName);
		}

		/// <summary>An active object of that name first, else an inactive one.</summary>
		static GameObject FindAny(string name) { return GameObject.Find(name) ?? Scene.all.FirstOrDefault(g => g.name == name); }

		static object Convert(string arg, Type type)
		{
			if (type == typeof(string)) return arg;
			if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(bool)) return bool.Parse(arg);
			if (type == typeof(int)) return int.Parse(arg);
			if (type == typeof(float)) return F(arg);
			if (type.IsEnum) return Enum.Parse(type, arg);
			if (type == typeof(Vector2)) { string[] xy = arg.Split(','); return new Vector2(F(xy[0]), F(xy[1])); }
			GameObject go = FindAny(arg);
			return type == typeof(GameObject) ? go : go?.GetComponent(type);
		}

		static void Shot(string file)
		{
			var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			Camera.main?.RenderInto(tex.pixels, tex.width, tex.height);
			File.WriteAllBytes(file, tex.EncodeToPNG());
			Console.WriteLine("shot " + file);
		}

		/// <summary>Each active object under a root Canvas: path, Text, Animator bools, slider, toggle, image sprite and colour.</summary>
		static void PrintUI()
		{
			foreach (GameObject root in Scene.all.Where(g => g.activeInHierarchy && g.GetComponent<Canvas>() != null && g.transform.parent == null).ToArray())
				PrintUI(root, root.name);
		}

		static void PrintUI(GameObject go, string path)
		{
			string line = path;
			UI.Text text = go.GetComponent<UI.Text>();
			if (text != null) line += " \"" + text.text + "\"";
			Animator anim = go.GetComponent<Animator>();
			if (anim != null) line += " [" + string.Join(", ", anim.bools.Select(kv => kv.Key + "=" + kv.Value)) + (anim.enabled ? "" : " disabled") + "]";
			UI.Slider slider = go.GetComponent<UI.Slider>();
			if (slider != null) line += " value=" + slider.value.ToString(CultureInfo.InvariantCulture);
			UI.Toggle toggle = go.GetComponent<UI.Toggle>();
			if (toggle != null) line += toggle.isOn ? " on" : " off";
			UI.Image image = go.GetComponent<UI.Image>();
			if (image != null && image.sprite != null && !string.IsNullOrEmpty(image.sprite.name)) line += " <" + image.sprite.name + ">";
			if (image != null && image.color != Color.white) { Color32 c = image.color; line += " #" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2"); }
			Console.WriteLine(line);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) PrintUI(child.gameObject, path + "/" + child.name);
		}
	}
}
