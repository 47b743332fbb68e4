/*
 * Loads one optional WAV clip per rarity from a Sounds folder beside the plugin and plays them
 * through a single shared, non-spatial AudioSource. Initialize binds a volume setting and decodes
 * each file with a small RIFF parser that accepts only 16-bit PCM or 32-bit float in mono or
 * stereo. A file that fails is logged and skipped. Play is silent for any rarity without a clip,
 * and the AudioSource is created on first use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BepInEx.Configuration;
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.UI;

public static class AchievementSounds
{
    private static readonly Dictionary<AchievementRarity, AudioClip> clips = new();
    private static AudioSource? source;
    private static ConfigEntry<float>? volume;

    public static void Initialize(ConfigFile config, string pluginDirectory)
    {
        // The setting is limited to 0–1, and Play clamps the value again before applying it.
        volume = config.Bind("Audio", "AchievementVolume", 0.5f,
            new ConfigDescription("Volume des sons de succes", new AcceptableValueRange<float>(0f, 1f)));

        string directory = Path.Combine(pluginDirectory, "Sounds");
        // Without the folder no clip is loaded, and every later Play call returns silently.
        if (!Directory.Exists(directory))
        {
            LethalLegendsPlugin.Log.LogWarning($"Sounds directory not found: {directory}");
            return;
        }

        foreach (AchievementRarity rarity in Enum.GetValues(typeof(AchievementRarity)))
        {
            try
            {
                // Each file is named after the lowercased rarity, so Hard looks for hard.wav.
                string path = Path.Combine(directory, rarity.ToString().ToLowerInvariant() + ".wav");
                if (!File.Exists(path))
                    continue;

                // Errors are caught per rarity, so one bad file does not stop the rest from
                // loading.
                clips[rarity] = LoadWav(path, rarity.ToString());
            }
            catch (Exception e)
            {
                LethalLegendsPlugin.Log.LogWarning($"Achievement audio {rarity}: {e.Message}");
            }
        }

        LethalLegendsPlugin.Log.LogInfo($"{clips.Count} achievement sounds loaded.");
    }

    private static AudioClip LoadWav(string path, string name)
    {
        using var reader = new BinaryReader(File.OpenRead(path));

        if (new string(reader.ReadChars(4)) != "RIFF")
            throw new InvalidDataException("Invalid RIFF header");

        // Skips the RIFF size field; the chunk loop relies on the real stream length instead.
        reader.ReadUInt32();
        if (new string(reader.ReadChars(4)) != "WAVE")
            throw new InvalidDataException("Invalid WAVE header");

        int format = 0, channels = 0, sampleRate = 0, bits = 0;
        byte[]? data = null;

        // Walks the chunks while a full 8-byte chunk header still fits, ignoring any chunk other
        // than fmt and data.
        while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
        {
            string id = new string(reader.ReadChars(4));
            uint size = reader.ReadUInt32();
            long next = reader.BaseStream.Position + size;
            if (next > reader.BaseStream.Length)
                throw new InvalidDataException("Invalid WAV chunk");

            if (id == "fmt ")
            {
                if (size < 16)
                    throw new InvalidDataException("Invalid WAV format");
                format = reader.ReadUInt16();
                channels = reader.ReadUInt16();
                sampleRate = reader.ReadInt32();
                // Skips the byte rate and block align, which are not needed to decode.
                reader.ReadUInt32();
                reader.ReadUInt16();
                bits = reader.ReadUInt16();
            }
            else if (id == "data")
            {
                data = reader.ReadBytes(checked((int)size));
            }

            // RIFF pads odd-sized chunks to an even length, so one extra byte is skipped after
            // them.
            reader.BaseStream.Position = next + (size % 2);
        }

        bool pcm = format == 1 && bits == 16;
        bool floatWave = format == 3 && bits == 32;
        if ((!pcm && !floatWave) || channels is not (1 or 2) || sampleRate <= 0 || data == null || data.Length == 0)
            throw new InvalidDataException($"Unsupported WAV: format={format}, channels={channels}, bits={bits}");
        int bytesPerSample = bits / 8;
        // The data must hold whole frames: for stereo 16-bit audio its length must be a multiple
        // of 4.
        if (data.Length % (channels * bytesPerSample) != 0)
            throw new InvalidDataException("Invalid WAV data length");

        var samples = new float[data.Length / bytesPerSample];
        for (int i = 0; i < samples.Length; i++)
        {
            int offset = i * bytesPerSample;
            // 16-bit values are divided by 32768, so −32768 becomes −1.0 and 16384 becomes 0.5.
            float sample = pcm ? BitConverter.ToInt16(data, offset) / 32768f : BitConverter.ToSingle(data, offset);
            // NaN and infinite float samples become silence, and the rest are clamped to the −1 to
            // 1 range.
            samples[i] = float.IsNaN(sample) || float.IsInfinity(sample) ? 0f : Mathf.Clamp(sample, -1f, 1f);
        }
        // Length is counted in frames, so 88200 interleaved stereo samples give 44100 frames.
        var clip = AudioClip.Create(name, samples.Length / channels, channels, sampleRate, false);
        if (!clip.SetData(samples, 0))
        {
            UnityEngine.Object.Destroy(clip);
            throw new InvalidDataException("Unable to load audio samples");
        }
        return clip;
    }

    public static void Play(AchievementRarity rarity)
    {
        if (!clips.TryGetValue(rarity, out var clip))
            return;

        // The AudioSource is created on first play on an object that survives scene loads, and it
        // keeps playing while the listener is paused.
        if (source == null)
        {
            var host = new GameObject("LethalLegendsAchievementAudio");
            UnityEngine.Object.DontDestroyOnLoad(host);
            source = host.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.spatialBlend = 0f;
            source.ignoreListenerPause = true;
        }

        // A new sound cuts off any sound still playing.
        source.Stop();
        source.volume = Mathf.Clamp01(volume?.Value ?? 0.5f);
        source.clip = clip;
        source.Play();
    }
}
