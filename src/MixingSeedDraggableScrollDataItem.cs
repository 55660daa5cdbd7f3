/*
 * Makes a tray item show either a mixer icon or a seed bag, depending on whether the seed manager
 * holds a current mixed seed. Initialize swaps the child under the display root: it removes the
 * other kind's child by name, then reuses or loads the wanted one and places it at a fixed offset.
 * Only the seed-bag path sets seed data and runs the base initialization. The color-ramp step
 * reads from the seed container, so it relies on that path having run.
 */
using UnityEngine;
using System.Collections.Generic;

public class MixingSeedDraggableScrollDataItem : TreatDraggableScrollDataItem
{
    /// <summary>
    /// Shared local offset given to whichever child, icon or container, is attached under the
    /// display root.
    /// </summary>
    readonly Vector3 PREFAB_OFFSET = new Vector3(0.0f, 0.0f, -2.0f);

    private const string MIXER_PATH = "Prefabs/InGame/Seed/MixerIcon";
    private const string SEED_CONTAINER_PATH = "Prefabs/InGame/Seed/SeedContainer";
    private const string MIXER_NAME = "MixerIcon";
    private const string SEED_CONTAINER_NAME = "SeedContainer";

    protected AlriLix m_MixerSprite = null;
    protected MixerIcon m_MixerIcon = null;
    protected SeedContainer m_SeedContainer = null;
    private bool m_IsMixer = false;
    public bool IsMixer
    {
        get
        {
            return m_IsMixer;
        }
    }
    public override void Initialize()
    {
        if (SingletonComponent<SeedManager>.Instance.CurrentMixedSeedData == null)
        {
            // Mixer mode clears the seed data, marks the item uninitialized and skips
            // base.Initialize.
            m_IsMixer = true;
            m_SeedData = null;
            m_IsInitialized = false;
            // The child swap runs only when no icon is cached, so repeat calls keep the existing
            // child. The icon is still reset to unpressed on every call.
            if (m_MixerIcon == null)
            {
                RemoveSeedContainer();
                FindOrCreateSeedMixer();
            }
            m_MixerIcon.SetMixerUnPress();
        }
        else
        {
            m_IsMixer = false;
            // Seed data has to be set here because base.Initialize runs after it.
            m_SeedData = SingletonComponent<SeedManager>.Instance.CurrentMixedSeedData.Copy();
            if (m_SeedContainer == null)
            {
                RemoveMixer();
                FindOrCreateSeedContainer();
            }
            base.Initialize();
        }
    }

    /// <summary>
    /// Needs m_MixerIcon, which only the mixer branch of Initialize creates.
    /// </summary>
    public void SetMixerPress()
    {
        m_MixerIcon.SetMixerPress();
    }

    protected override void ApplyColorRamps(Dictionary<string, string> colorRampDict)
    {
        // Ramp objects come from the seed container, so this needs the seed-bag mode. Only the
        // first ramp whose name is a key in the dictionary colors the bag, and then the base
        // applies the whole dictionary too.
        m_ColorRampObjects = m_SeedContainer.GetColorRampList();
        m_SeedContainer.SetRightContainerActive(m_SeedData.m_Treat);
        foreach (GameObject colorRamp in m_ColorRampObjects)
        {
            if (colorRampDict.ContainsKey(colorRamp.name))
            {
                m_SeedContainer.SetBagColorRamps(colorRampDict[colorRamp.name]);
                break;
            }
        }

        base.ApplyColorRamps(colorRampDict);
    }

    private void RemoveMixer()
    {
        // FindChild looks only at direct children, by exact name.
        Transform mixerIcon = m_ToBeDisplayed.transform.FindChild(MIXER_NAME);
        if(mixerIcon != null)
        {
            Destroy(mixerIcon.gameObject);
        }
    }

    private void RemoveSeedContainer()
    {
        Transform seedContainer = m_ToBeDisplayed.transform.FindChild(SEED_CONTAINER_NAME);
        if (seedContainer != null)
        {
            Destroy(seedContainer.gameObject);
        }
    }

    private void FindOrCreateSeedMixer()
    {
        Transform mixerIcon = m_ToBeDisplayed.transform.FindChild(MIXER_NAME);
        if (mixerIcon != null)
        {
            m_MixerIcon = mixerIcon.GetComponent<MixerIcon>();
        }
        // Loads the prefab from Resources only when no existing child carries a MixerIcon. Either
        // way it is renamed, so later FindChild lookups by MIXER_NAME find it.
        if (m_MixerIcon == null)
        {
            m_MixerIcon = (Instantiate(Resources.Load(MIXER_PATH)) as GameObject).GetComponent<MixerIcon>();
        }
        m_MixerIcon.name = MIXER_NAME;
        m_MixerIcon.transform.parent = m_ToBeDisplayed.transform;
        m_MixerIcon.transform.localPosition = PREFAB_OFFSET;
    }

    private void FindOrCreateSeedContainer()
    {
        Transform seedContainer = m_ToBeDisplayed.transform.FindChild(SEED_CONTAINER_NAME);
        if (seedContainer != null)
        {
            m_SeedContainer = seedContainer.GetComponent<SeedContainer>();
        }
        // Same reuse-or-load rule as the mixer: the renaming keeps RemoveSeedContainer and later
        // lookups able to find it.
        if (m_SeedContainer == null)
        {
            m_SeedContainer = (Instantiate(Resources.Load(SEED_CONTAINER_PATH)) as GameObject).GetComponent<SeedContainer>();
        }
        m_SeedContainer.name = SEED_CONTAINER_NAME;
        m_SeedContainer.transform.parent = m_ToBeDisplayed.transform;
        m_SeedContainer.transform.localPosition = PREFAB_OFFSET;
    }
}
