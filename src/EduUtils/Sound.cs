/*
 * Registers AudioClips into named volume layers and plays them by adding a fresh AudioSource to
 * one shared holder GameObject. SoundManager is a lazily made singleton with three layers. Its
 * Play reads the clip's layer volume at start and wraps the new source in an AudibleSound.
 * SoundPlaylist plays its clips one after another. Playing it registers it with the SoundDriver,
 * whose Update ticks each registered playlist every frame and then destroys every AudioSource on
 * the holder that has stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
    // a registered AudioClip, found by its name
    public class SoundClip
    {
        internal AudioClip clip;
        internal SoundLayer layer;

        internal SoundClip(AudioClip clip, SoundLayer layer)
        {
            this.clip = clip;
            this.layer = layer;
        }

        public float Length
        {
            get { return clip.length; }
        }
    }

    public class SoundLayer
    {
        internal string name;
        /// <summary>
        /// Volume is read only when a clip starts in SoundManager.Play, so changing it leaves
        /// sources that are already playing at their old volume.
        /// </summary>
        public float Volume = 1f;
        internal List<SoundClip> clips = new List<SoundClip>();

        internal SoundLayer(string name)
        {
            this.name = name;
        }

        public SoundClip getSoundByName(string name)
        {
            // This is a linear search by AudioClip name. If two clips share a name, the first
            // registered wins, and no match gives null.
            return clips.Find(c => c.clip.name == name);
        }
    }

    // one playing sound
    public class AudibleSound
    {
        private readonly AudioSource source;

        internal AudibleSound(SoundClip sound, AudioSource source)
        {
            Sound = sound;
            this.source = source;
        }

        public SoundClip Sound { get; private set; }

        public bool loop
        {
            // Once SoundDriver has destroyed a stopped source, Unity's overloaded == makes it
            // equal null. These checks then return false or do nothing rather than touch the
            // destroyed component.
            get { return source != null && source.loop; }
            set { if (source != null) source.loop = value; }
        }

        internal bool isPlaying
        {
            get { return source != null && source.isPlaying; }
        }

        public void Stop()
        {
            if (source != null)
            {
                source.Stop();
            }
        }
    }

    public class SoundPlaylist
    {
        public delegate void PlaylistDelegate(SoundPlaylist playlist);

        public event PlaylistDelegate PlaylistComplete;

        private readonly List<SoundClip> clips;
        /// <summary>
        /// The index is -1 while idle and otherwise the position of the clip playing; isPlaying
        /// depends on this.
        /// </summary>
        private int index = -1;
        private AudibleSound current;

        internal SoundPlaylist(List<SoundClip> clips)
        {
            this.clips = clips;
        }

        public bool isPlaying
        {
            get { return index >= 0; }
        }

        public void Play()
        {
            // Stopping first removes this playlist from the driver before it is added again below,
            // so repeated Play calls leave it registered once. The clips list must not be empty,
            // since clips[0] is read.
            StopCurrent();
            index = 0;
            current = SoundManager.getInstance().Play(clips[0]);
            SoundManager.Driver.playlists.Add(this);
        }

        public void StopCurrent()
        {
            if (current != null)
            {
                current.Stop();
            }
            index = -1;
            SoundManager.Driver.playlists.Remove(this);
        }

        // called each frame by the driver while the playlist plays
        internal void Tick()
        {
            // A clip counts as finished when its source stops playing, and the next clip starts in
            // the same frame. With three clips, the end of the third moves the index to 3, past
            // the list. The playlist then resets to -1, leaves the driver and raises
            // PlaylistComplete.
            if (current.isPlaying)
            {
                return;
            }
            index++;
            if (index < clips.Count)
            {
                current = SoundManager.getInstance().Play(clips[index]);
                return;
            }
            index = -1;
            SoundManager.Driver.playlists.Remove(this);
            if (PlaylistComplete != null)
            {
                PlaylistComplete(this);
            }
        }
    }

    // lives on the sound holder: advances the playlists and removes finished sources
    public class SoundDriver : MonoBehaviour
    {
        internal List<SoundPlaylist> playlists = new List<SoundPlaylist>();

        private void Update()
        {
            // Iterates over a copy, because Tick and PlaylistComplete handlers remove playlists
            // from this list during the loop.
            foreach (SoundPlaylist playlist in playlists.ToArray())
            {
                playlist.Tick();
            }
            foreach (AudioSource source in GetComponents<AudioSource>())
            {
                if (!source.isPlaying)
                {
                    // Removes each stopped source, including ones stopped through
                    // AudibleSound.Stop, so the holder does not keep one AudioSource per sound
                    // played.
                    Destroy(source);
                }
            }
        }
    }

    public class SoundManager
    {
        private static SoundManager instance;
        private static SoundDriver driver;
        private readonly List<SoundLayer> layers = new List<SoundLayer>();

        private SoundManager()
        {
            // addSound looks its layer up by name, so only these three names find a layer.
            layers.Add(new SoundLayer("BACKGROUND"));
            layers.Add(new SoundLayer("SFX"));
            layers.Add(new SoundLayer("VOICE"));
        }

        // the holder of the AudioSources; it belongs to the scene and is made again after a load
        internal static SoundDriver Driver
        {
            get
            {
                // A new holder starts with an empty playlist list, so playlists registered on the
                // old driver are no longer ticked.
                if (driver == null)
                {
                    GameObject holder = new GameObject("SoundManager");
                    driver = holder.AddComponent<SoundDriver>();
                }
                return driver;
            }
        }

        public static void reset()
        {
            // Replacing the instance drops all registered clips and layer volumes. The static
            // driver and its playlists are kept.
            instance = new SoundManager();
        }

        public static SoundManager getInstance()
        {
            if (instance == null)
            {
                reset();
            }
            return instance;
        }

        public SoundLayer getLayerByName(string name)
        {
            return layers.Find(l => l.name == name);
        }

        public SoundClip addSound(AudioClip clip, string layerName)
        {
            SoundLayer layer = getLayerByName(layerName);
            SoundClip sound = new SoundClip(clip, layer);
            layer.clips.Add(sound);
            return sound;
        }

        public void addSounds(AudioClip[] clips, SoundLayer layer)
        {
            foreach (AudioClip clip in clips)
            {
                addSound(clip, layer.name);
            }
        }

        public AudibleSound Play(SoundClip clip)
        {
            // Each play adds its own AudioSource, so overlapping sounds never share a source.
            AudioSource source = Driver.gameObject.AddComponent<AudioSource>();
            source.clip = clip.clip;
            source.volume = clip.layer.Volume;
            source.Play();
            return new AudibleSound(clip, source);
        }

        /// <summary>
        /// As a coroutine, it runs only when started through StartCoroutine on some MonoBehaviour.
        /// The AudibleSound it creates is not returned to the caller.
        /// </summary>
        public IEnumerator PlayWithDelay(SoundClip clip, float delaySeconds)
        {
            yield return new WaitForSeconds(delaySeconds);
            Play(clip);
        }

        public SoundPlaylist createPlaylist(List<SoundClip> clips)
        {
            return new SoundPlaylist(clips);
        }
    }
}
