// Stand-in for the Moments GIF replay recorder (no registry serves it): while recording it keeps
// the last frames of its camera (blank, as rendering is not rebuilt) in a bounded buffer; Save
// writes them as a real GIF into the persistent data path, reporting progress on the main thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.PixelFormats;
using UnityEngine;

namespace Moments
{
	public class Recorder : MonoBehaviour
	{
		public int m_Width = 320, m_Height = 200, m_FramePerSecond = 15;
		public float m_BufferSize = 3f;
		public Queue<RenderTexture> m_Frames = new Queue<RenderTexture>();
		public Action<int, string> OnFileSaved;
		public Action<int, float> OnFileSaveProgress;
		bool recording;
		float nextFrame;
		int saves;

		public void Record() { recording = true; nextFrame = Time.time; }
		public void Pause() { recording = false; }
		public void FlushMemory() { m_Frames.Clear(); }

		void LateUpdate()
		{
			if (!recording || Time.time < nextFrame) return;
			nextFrame = Time.time + 1f / m_FramePerSecond;
			var cam = GetComponent<Camera>();
			var rt = new RenderTexture(m_Width, m_Height, 0);
			if (cam != null) { var old = cam.targetTexture; cam.targetTexture = rt; cam.Render(); cam.targetTexture = old; }
			m_Frames.Enqueue(rt);
			while (m_Frames.Count > Math.Max(1, (int)(m_BufferSize * m_FramePerSecond))) m_Frames.Dequeue();
		}

		public void Save() { recording = false; StartCoroutine(Encode(++saves, m_Frames.ToArray())); }

		IEnumerator Encode(int id, RenderTexture[] frames)
		{
			var gif = new Image<Rgba32>(m_Width, m_Height);
			gif.Metadata.GetGifMetadata().RepeatCount = 0;
			for (int i = 0; i < frames.Length; i++)
			{
				var f = frames[i];
				using (var img = new Image<Rgba32>(m_Width, m_Height))
				{
					for (int y = 0; y < Math.Min(m_Height, f.height); y++)
						for (int x = 0; x < Math.Min(m_Width, f.width); x++)
						{
							var c = f.pixels[y * f.width + x];
							img[x, m_Height - 1 - y] = new Rgba32(c.r, c.g, c.b, 255);
						}
					img.Frames.RootFrame.Metadata.GetGifMetadata().FrameDelay = 100 / m_FramePerSecond;
					gif.Frames.AddFrame(img.Frames.RootFrame);
				}
				OnFileSaveProgress?.Invoke(id, (float)(i + 1) / (frames.Length + 1));
				yield return null;
			}
			if (gif.Frames.Count > 1) gif.Frames.RemoveFrame(0);
			Directory.CreateDirectory(Application.persistentDataPath);
			string path = Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyyMMddHHmmssffff") + ".gif");
			gif.SaveAsGif(path);
			gif.Dispose();
			OnFileSaved?.Invoke(id, path);
		}
	}
}
