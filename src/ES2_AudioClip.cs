using UnityEngine;
using System.ComponentModel;

[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class ES2_AudioClip : ES2Type
{
	public ES2_AudioClip() : base(typeof(AudioClip))
	{
		key = 25;
	}

	public override void Write (object data, ES2Writer writer)
	{
		AudioClip sound = (AudioClip)data;
		// The leading count lets Read stop early when fewer values are stored.
		writer.writer.Write((byte)5); // Number of values encoded below, so a later format can add more and still read this one.
		
		// Samples are per channel, so the buffer holds samples times channels interleaved floats.
		float[] writeData = new float[(sound.samples * sound.channels)];
		sound.GetData(writeData, 0); // Only AudioClips with Load Type set to "DecompressOnLoad" can retrieve this data. Switch the AudioClip Load Type to DecompressOnLoad if you're not sure.
		
	    writer.writer.Write(sound.name); // The name of this AudioClip
	    writer.writer.Write(sound.samples); // Get the number of audio data samples contained in the AudioClip
		writer.writer.Write(sound.channels); // Get the number of audio channels in the audio clip.
		writer.writer.Write(sound.frequency); // Get the sample rate of the audio clip. 
		writer.Write(writeData);
	}

	public override System.Object Read (ES2Reader reader)
	{
		AudioClip sound = null;
		
		int settingsCount = reader.reader.ReadByte();
		string name = string.Empty;
		int samples = 0;
		int channels = 0;
		int freq = 0;
		
		// Values are read in the same order they are written; case 4 needs the four before it to
		// create the clip.
		for (int i = 0; i < settingsCount; ++i)
		{
			switch (i)
			{
			  case 0:
				  name = reader.reader.ReadString();
				break;
			  case 1:
				  samples = reader.reader.ReadInt32();
				break;
			  case 2:
				  channels = reader.reader.ReadInt32();
				break;
			  case 3:
				  freq = reader.reader.ReadInt32();
				break;
			  case 4:
				  sound = AudioClip.Create(name, samples, channels, freq, false);
				  sound.SetData(reader.ReadArray<float>(new ES2_float()), 0);
				break;
			  default:
				  return sound;
			}
		}
		
		return sound;
	}
}
