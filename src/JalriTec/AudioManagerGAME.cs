using UnityEngine;

namespace JalriTec
{
    /// <summary>
    /// Plays a character's sounds on its AudioSource, a random clip of the set each time.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class AudioManagerGAME : MonoBehaviour
    {
        public AudioClip[] attack1Sounds;
        public AudioClip[] attackHitSounds;
        public AudioClip[] attackBlockSounds;
        public AudioClip[] jumpSounds;

        public void playAttack1Sound()
        {
            play(attack1Sounds);
        }

        public void playAttackHitSound()
        {
            play(attackHitSounds);
        }

        public void playAttackBlockSound()
        {
            play(attackBlockSounds);
        }

        public void playJumpSound()
        {
            play(jumpSounds);
        }

        /// <summary>
        /// Stops the dance music, the clip the source plays; the one-shot sounds play on.
        /// </summary>
        public void stopDance()
        {
            GetComponent<AudioSource>().Stop();
        }

        void play(AudioClip[] clips)
        {
            if (clips == null || clips.Length == 0)
            {
                return;
            }
            GetComponent<AudioSource>().PlayOneShot(clips[Random.Range(0, clips.Length)]);
        }
    }
}
