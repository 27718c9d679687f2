// Stand-in for UnityEngine's asset types: TextAsset and Resources.LoadAll (reading the files under
// Assets/Resources/<path> in the current working folder), AudioClip (a host-set length) and AudioSource (its
// clip; no sound), AnimationCurve and Keyframe (real Hermite evaluation), and ParticleSystem (a play flag).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string _text;

		public TextAsset(string text)
		{
			_text = text ?? "";
		}

		public string text
		{
			get { return _text; }
		}

		public override string ToString()
		{
			return _text;
		}
	}

	public static class Resources
	{
		/// <summary>
		/// The assets under Assets/Resources/&lt;path&gt; (subfolders included, .meta files skipped), relative
		/// to the current working folder, ordered by their paths. Only TextAsset (or Object) is understood:
		/// each file becomes a TextAsset named by its file name without extension, holding its text. Other
		/// types, and a missing folder, give an empty array.
		/// </summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string folder = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources", path ?? "");
			if (!Directory.Exists(folder))
				return new Object[0];
			if (systemTypeInstance != null && !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return new Object[0];
			string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
			Array.Sort(files, StringComparer.Ordinal);
			List<Object> found = new List<Object>();
			foreach (string file in files)
			{
				if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
					continue;
				TextAsset asset = new TextAsset(File.ReadAllText(file));
				asset.name = Path.GetFileNameWithoutExtension(file);
				found.Add(asset);
			}
			return found.ToArray();
		}
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds; the host sets it.</summary>
		public float length { get; set; }
	}

	/// <summary>Makes no sound: it only holds its clip.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	/// <summary>
	/// Keys kept in time order. Evaluate holds the first key's value before it and the last key's after it;
	/// between two keys it is the cubic Hermite spline set by their values and by the left key's outTangent
	/// and the right key's inTangent (slopes in value per unit time); an infinite tangent holds the left
	/// value (a step). No keys evaluate to 0.
	/// </summary>
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] Keyframe[] m_Keys;

		public AnimationCurve()
			: this(new Keyframe[0])
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			// OrderBy is stable: keys at the same time keep their order.
			m_Keys = keys == null ? new Keyframe[0] : keys.OrderBy(key => key.time).ToArray();
		}

		public float Evaluate(float time)
		{
			Keyframe[] k = m_Keys;
			if (k.Length == 0)
				return 0f;
			if (time <= k[0].time)
				return k[0].value;
			if (time >= k[k.Length - 1].time)
				return k[k.Length - 1].value;
			int i = 0;
			while (i < k.Length - 2 && time >= k[i + 1].time)
				i++;
			Keyframe left = k[i];
			Keyframe right = k[i + 1];
			float span = right.time - left.time;
			if (span <= 0f)
				return right.value;
			if (float.IsInfinity(left.outTangent) || float.IsInfinity(right.inTangent))
				return left.value;
			float s = (time - left.time) / span;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * left.value + h10 * span * left.outTangent + h01 * right.value + h11 * span * right.inTangent;
		}

		/// <summary>A straight line from (timeStart, valueStart) to (timeEnd, valueEnd): both tangents are its slope.</summary>
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, slope, slope), new Keyframe(timeEnd, valueEnd, slope, slope));
		}
	}

	/// <summary>Emits nothing: Play and Stop set isPlaying.</summary>
	public class ParticleSystem : Component
	{
		bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
