/*
 * Plays music and sound effects by enabling child AudioSources whose GameObject names match. Start
 * caches every child source, including inactive ones, registers the static instance and moves to
 * the intro phase. The static ChangePhase and PlaySfx forward to that instance and do nothing
 * before Start has run. Each phase maps to one music source name. Switching phase enables the
 * chosen source and disables the other sources that are playing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public enum Phase
    {
        None,
        Intro,
        Scene,
        EndingInfiltratorWins,
        EndingSectWins,
    }
    
    public enum Sfx
    {
        sfx_mormorio_adepti,
        sfx_fruscio_tonache_adepti,
        sfx_alzata_fiaccola,
        sfx_inginocchiamento,
        sfx_spostamento_colore,
        sfx_spostamento_quadrato,
        sfx_spostamento_libero,
        sfx_ordine_alzata_fiaccola,
        sfx_ordine_inginocchiamento,
        sfx_accusa_officiante,
        sfx_selzione_adepto,
        sfx_demone,
        sfx_compimento_rito,
        sfx_error,
        sfx_fallimento_sabotaggio,
        amb_fiaccole,
        amb_pioggia,
        amb_tuono,
    }

    /// <summary>
    /// Appended to the Sfx name to form the child object name, so Sfx.sfx_error looks for a source
    /// named "sfx_error (1)".
    /// </summary>
    private const string sfxSuffix = " (1)";
    /// <summary>
    /// Starts as None, so the first SetPhase(Intro) in Start passes the change check.
    /// </summary>
    private Phase phase;
    private AudioSource[] audioSources;
    private static SoundManager instance;

    private void Start()
    {
        audioSources = GetComponentsInChildren<AudioSource>(true);
        instance = this;
        SetPhase(Phase.Intro);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.I))
        {
            SetPhase(Phase.Scene);
        }
    }

    public static void ChangePhase(Phase phase)
    {
        if (instance != null)
        {
            instance.SetPhase(phase);
        }
    }

    public static void PlaySfx(Sfx sfx)
    {
        if (instance != null)
        {
            instance.PlaySfx(sfx + sfxSuffix);
        }
    }

    private void SetPhase(Phase phase)
    {
        // Asking for the current phase again returns early, so its music is not touched.
        if (this.phase != phase)
        {
            this.phase = phase;

            switch (phase)
            {
                case Phase.None:
                    PlayMusic(string.Empty);
                    break;
                case Phase.Intro:
                    PlayMusic("Intro Music");
                    break;
                case Phase.Scene:
                    PlayMusic("Scene Music");
                    break;
                case Phase.EndingInfiltratorWins:
                    PlayMusic("Outro Music Good");
                    break;
                case Phase.EndingSectWins:
                    PlayMusic("Outro Music Evil");
                    break;
            }
        }
    }

    private void PlaySfx(string sfxName)
    {
        Debug.Log("Play SFX " + sfxName);

        foreach (AudioSource audioSource in audioSources)
        {
            if (audioSource.gameObject.name == sfxName)
            {
                // Play restarts a source that is already enabled, e.g. after it played once.
                audioSource.enabled = true;
                audioSource.Play();
            }
        }
    }

    private void PlayMusic(string audioName)
    {
        Debug.Log("Play Music " + audioName);

        foreach (AudioSource audioSource in audioSources)
        {
            if (audioSource.gameObject.name == audioName)
            {
                audioSource.enabled = true;
            }
            else if (audioSource.isPlaying)
            {
                audioSource.enabled = false;
            }
        }
    }
}
