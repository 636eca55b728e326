using UnityEngine;

public class Music : MonoBehaviour
{
    int currentSong = 1;
    public AudioClip[] songs;
    public AudioSource audio;
    private bool musicIsPlaying;

    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Turn music on and off
        if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.N) && GameMaster.GM.namecamstuff.activeSelf == false) 
        {
            // N's press toggles once, however long Alt and N are held.
            musicIsPlaying = !musicIsPlaying;
            Debug.Log("Music is playing toggle");
            // Turning on music
            if (musicIsPlaying == true)
            {
                audio.Play();
            }
            // Turning off music
            else
            {
                audio.Stop();
                foreach (AudioSource audios in GameMaster.GM.mapAudio)
                {

                    audios.Stop();
                }
            }

        }

        // Next Song
        if (musicIsPlaying == true && !audio.isPlaying)
        {
            currentSong++;
            if (currentSong >= songs.Length)
            {
                currentSong = 0;
            }
            // Random.Range with ints excludes songs.Length, so any clip can be picked, including
            // the one just played.
            audio.clip = songs[Random.Range(0, songs.Length)];
            audio.Play();

        }
        if (Input.GetKeyDown(KeyCode.N) && !Input.GetKey(KeyCode.LeftAlt))
        {
            // Pressing N alone restarts map ambience only if music was playing, then stops music;
            // the next-song step starts another clip on a later frame.
            if (audio.isPlaying)
            {
                foreach (AudioSource audios in GameMaster.GM.mapAudio)
                {
                    audios.Play();
                }
            }
            audio.Stop();
            musicIsPlaying = true;
            audio.UnPause();
        }

    }
}
