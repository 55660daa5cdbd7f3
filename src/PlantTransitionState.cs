/*
 * Drives a plant's visuals as its growth state changes. UpdateAssets is the entry point and does
 * four things in order. It releases the previous state's sprites, except when moving into a
 * harvested state. It shows or hides the dirt mound according to the target state. It activates
 * the matching step object. For steps with a sprite key it loads that step's sprites and reapplies
 * color ramps. Loading records each atlas in the plant context's CurrentAtlasDatas. Unloading
 * checks those lists across every garden plant, so an atlas still listed by another plant stays
 * loaded.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using TelraTia.Extensions;
using Utilities;


public class PlantTransitionState : TransitionState
{
    #region members

  #region constants
    /// <summary>
    /// The atlas path is the prefix, then a size folder, then each sprite's own AtlasPath, for
    /// example "SpriteAtlases/Plants/Big/" followed by AtlasPath.
    /// </summary>
    private const string           ATLAS_PATH_PREFIX = "SpriteAtlases/Plants/";
    private const string           ATLAS_PATH_SMALL  = "Small/";
    private const string           ATLAS_PATH_BIG    = "Big/";
  #endregion
  
  #region exposed to editor
  
    [HeaderAttribute( "Steps" )]
    [SerializeField] protected GameObject                        m_SeedState;
    [SerializeField] protected GameObject                        m_NeedWater1State;
    [SerializeField] protected GameObject                        m_NeedSunState;
    [SerializeField] protected GameObject                        m_NeedWater2State;
    [SerializeField] protected GameObject                        m_HarvestState;

    [HeaderAttribute( "Stem and Leaf" )]
    [SerializeField] protected List<AlriLix>                 m_StemSprites;
    [SerializeField] protected List<AlriLix>                 m_LeafSprites;

    /// <summary>
    /// Starts empty, so SetColorRamps loops over nothing when the editor leaves it unset.
    /// TreeTransitionState replaces this reference per treat.
    /// </summary>
    [SerializeField] protected List<AlriLix>                 m_CandyStripeSprites = new List<AlriLix>();
    
    [HeaderAttribute( "State Sprite Lists" )]
    [SerializeField] protected StringAlriLixListDictionary   m_SpriteListDictionary;
    
  #endregion
  
    #endregion

    #region accessors

    /// <summary>
    /// The explicit cast throws InvalidCastException if the current context is not a PlantContext.
    /// </summary>
    private GameObject DirtMound
    {
        get{ return ((PlantContext)m_CurrentContext).PlantEntity.DirtMound; }
    }

    #endregion
    
    #region methods
    
    /// <summary>
    /// Empty here. TreeTransitionState overrides it to choose which sprites receive the
    /// candy-stripe ramp.
    /// </summary>
    public virtual void SetColorRampHarvestableItems(Dictionary<string, object> plantBuilderInfo)
    {
    }

    /// <summary>
    /// After the base cleanup, hides all five step objects and, when present, the dirt mound.
    /// </summary>
    public override void TurnOffAllAssets( )
    {
        base.TurnOffAllAssets();

        m_SeedState.SetActive( false );
        m_NeedWater1State.SetActive( false );
        m_NeedSunState.SetActive( false );
        m_NeedWater2State.SetActive( false );
        m_HarvestState.SetActive( false );

        if( null != DirtMound )
        {
            DirtMound.SetActive( false );
        }
    }

    public override void UpdateAssets( string nextStateId )
    {
        base.UpdateAssets( nextStateId );

        // Stays true unless a harvested id is remapped below; it is passed on to
        // ShowHarvestableItems.
        bool animateToHarvestedState = true;
        string nextStateIdKey        = string.Empty;
        // Both harvested ids are redirected to HARVEST_STATE with animation off. Unloading is
        // skipped for them, so the harvest sprites already in use stay loaded.
        if(  ( nextStateId == "FRUIT_HARVESTED_DELAY_STATE" )
          || ( nextStateId == "FRUIT_HARVESTED_STATE" ) )
        {
            nextStateId             = "HARVEST_STATE";
            animateToHarvestedState = false;
        }
        else
        {
            UnloadCurrentStateSprites();
        }

        if( null != DirtMound )
        {
            // Uses the possibly remapped id. The state returned for it must be a GrowableState, or
            // the cast throws.
            bool         useDirtMound = ((GrowableState)m_CurrentContext.GetState( nextStateId )).UseDirtMound;
            DirtMound.SetActive( useDirtMound );
        }
        
        // Each case turns off only the step object just before it in the sequence and turns on its
        // own. An id that matches no case changes no step object and leaves the key empty.
        switch ( nextStateId )
        {
            case "SEED_STATE":
                // A null key means the seed step loads no sprites and gets no color ramps.
                nextStateIdKey = null;
                m_SeedState.SetActive( true );
                break;
            case "BABY_STATE":
            // BABY_STATE shares the need-water step object and sprite key.
            case "NEED_WATER_STATE":
                nextStateIdKey = eEntityStateId.NEED_WATER_STATE;
                m_SeedState.SetActive( false );
                m_NeedWater1State.SetActive( true );
                break;
            case "NEED_SUN_STATE":
            case "NEED_SUN_DELAY_STATE":
                nextStateIdKey = eEntityStateId.NEED_SUN_STATE;
                m_NeedWater1State.SetActive( false );
                m_NeedSunState.SetActive( true );
                break;
            case "NEED_WATER_2_STATE":
            case "NEED_WATER_2_DELAY_STATE":
                nextStateIdKey = eEntityStateId.NEED_WATER_2_STATE;
                m_NeedSunState.SetActive( false );
                m_NeedWater2State.SetActive( true );
                break;
            case "HARVEST_STATE":
                nextStateIdKey = eEntityStateId.HARVEST_STATE;
                m_NeedWater2State.SetActive( false );
                m_HarvestState.SetActive( true );
                ( m_CurrentContext.GetState( eEntityStateId.HARVEST_STATE ) as HarvestState ).ShowHarvestableItems( animateToHarvestedState );
                break;
        }

        if( !string.IsNullOrEmpty( nextStateIdKey ) )
        {
            LoadNextStateSprites( nextStateIdKey );
            SetColorRamps( (m_CurrentContext as PlantContext).PlantEntity.PlantBuilderData );
        }
    }
    
    #region sprites

    /// <summary>
    /// Does nothing on the first state, when no previous id exists. Otherwise, for each sprite
    /// listed for the previous step, it drops this plant's claim on the sprite's atlas. It then
    /// unloads the sprite only if no garden plant still lists that atlas.
    /// </summary>
    public virtual void UnloadCurrentStateSprites()
    {
        if( string.IsNullOrEmpty( m_CurrentContext.PreviousStateId ) )
        {
            return;
        }

        // The previous id is converted the same way as the dictionary keys, so the lookup can
        // match.
        string assetName = m_CurrentContext.PreviousStateId.EnumToAssetName();
        if( m_SpriteListDictionary.ContainsKey( assetName ) )
        {
            foreach( AlriLix alriLix in m_SpriteListDictionary[assetName] )
            {
                // This plant's own claim is removed first, so the scan below only finds other
                // plants' claims.
                if( ( m_CurrentContext as PlantContext ).CurrentAtlasDatas.Contains( alriLix.AtlasData ) )
                {
                    ( m_CurrentContext as PlantContext ).CurrentAtlasDatas.Remove( alriLix.AtlasData );
                }

                bool canUnloadAtlas = true;
                // Each garden entity is treated as a PlantEntity; one match is enough to keep the
                // atlas loaded.
                foreach( WorldMap.Entities.Entity plant in WorldMap.Grid.GardenManager.Instance.PlantEntities )
                {
                    WorldMap.Entities.PlantEntity plantEntity = plant as WorldMap.Entities.PlantEntity;
                    if( plantEntity.PlantContext.CurrentAtlasDatas.Contains( alriLix.AtlasData ) )
                    {
                        canUnloadAtlas = false;
                        break;
                    }
                }

                if( canUnloadAtlas )
                {
                    alriLix.Unload();
                }
                else
                {
                    Renderer curRenderer = alriLix.GetComponent<Renderer>();
                    if( curRenderer != null )
                    {
                        // The atlas is still used elsewhere, so only this renderer's material
                        // reference is cleared.
                        curRenderer.material = null;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Takes a state id in caps form. Builder data must hold "SpriteInfo" as a Hashtable keyed by
    /// asset name, with List&lt;PlantSpriteInfo&gt; values. If any level is missing, nothing
    /// changes.
    /// </summary>
    public virtual void LoadNextStateSprites(string nextStateCaps)
    {
        string assetName = nextStateCaps.EnumToAssetName();
        
        Dictionary<string, object> plantBuilderInfo = (m_CurrentContext as PlantContext).PlantEntity.PlantBuilderData;
        if( null != plantBuilderInfo )
        {
            if( plantBuilderInfo.ContainsKey( "SpriteInfo" ) )
            {
                Hashtable plantSpriteInfoHashTable = plantBuilderInfo["SpriteInfo"] as Hashtable;
                if( plantSpriteInfoHashTable.ContainsKey( assetName ) )
                {
                    if( m_SpriteListDictionary.ContainsKey( assetName ) )
                    {
                        List<PlantSpriteInfo>      plantSpriteInfoList = plantSpriteInfoHashTable[assetName] as List<PlantSpriteInfo>;
                        // A copy of the step's sprite list. Each matched sprite is removed from
                        // the copy, so a later info with the same name goes to the next sprite
                        // carrying that name.
                        List<AlriLix> filteredAlriLix = new List<AlriLix>(m_SpriteListDictionary[assetName]);
                        foreach( PlantSpriteInfo plantSpriteInfo in plantSpriteInfoList )
                        {
                            AlriLix qualifiedAlriLix = null;
                            foreach( AlriLix alriLix in filteredAlriLix )
                            {
                                // Matching is by the sprite GameObject's name against the info's
                                // Name.
                                if( alriLix.name == plantSpriteInfo.Name )
                                {
                                    alriLix.UpdateOnlyTexture = false;
                                    
                                    string spriteAtlasPath = ATLAS_PATH_PREFIX;
                                    // The size folder follows the context's IsBig flag; a small
                                    // plant reads from "SpriteAtlases/Plants/Small/" followed by
                                    // AtlasPath.
                                    spriteAtlasPath += ((m_CurrentContext as PlantContext).IsBig) ? ATLAS_PATH_BIG : ATLAS_PATH_SMALL;
                                    
                                    AlriLixAtlasData curAlriLixAtlasData = (Resources.Load(spriteAtlasPath + plantSpriteInfo.AtlasPath) as GameObject).GetComponent<AlriLixAtlasData>();
                                    if( null != curAlriLixAtlasData )
                                    {
                                        alriLix.SwitchCollectionAndSprite( curAlriLixAtlasData, plantSpriteInfo.IconName );

                                        // Each atlas is recorded once per plant; this list is what
                                        // UnloadCurrentStateSprites checks.
                                        if( !(m_CurrentContext as PlantContext).CurrentAtlasDatas.Contains( curAlriLixAtlasData ) )
                                        {
                                            (m_CurrentContext as PlantContext).CurrentAtlasDatas.Add(curAlriLixAtlasData);
                                        }
                                    }
                                    // Optional per-sprite shader, looked up by name. It is skipped
                                    // when the renderer or the shader is missing. Reading
                                    // Renderer.material gives this renderer its own material
                                    // instance.
                                    if( !string.IsNullOrEmpty( plantSpriteInfo.ShaderPath ) )
                                    {
                                        Renderer tRend       = alriLix.GetComponent<Renderer>();
                                        Shader   newShader   = Shader.Find(plantSpriteInfo.ShaderPath);
                                        if( ( tRend != null ) && ( newShader != null ) )
                                        {
                                            tRend.material.shader = newShader;
                                        }
                                    }

                                    qualifiedAlriLix = alriLix;
                                    break;
                                }
                            }
                            // When no sprite matched, qualifiedAlriLix is null and Remove changes
                            // nothing.
                            filteredAlriLix.Remove( qualifiedAlriLix );
                        }
                    }
                }
            }
        }
    }
    
    #endregion /* sprites  */
    
    #region color

    /// <summary>
    /// Fetches the default ramp shader once. For each group key present in the builder data
    /// ("Leaf", "Stem", "CandyStripe"), it sets that shader and a "_RampTex" texture on every
    /// renderer in the group's sprite list. A null builder dictionary changes nothing.
    /// </summary>
    public virtual void SetColorRamps(Dictionary<string, object> plantBuilderInfo)
    {
        Shader colorRampShader = GenericFunctions.GetDefaultColorRampShader();
        
        if( ( null != plantBuilderInfo ) && plantBuilderInfo.ContainsKey( "Leaf" ) )
        {
            foreach( AlriLix leafSprite in m_LeafSprites )
            {
                Renderer alriLixRender       = leafSprite.GetComponent<Renderer>();
                if( alriLixRender != null )
                {
                    // The value under "Leaf" is a Resources path. If no texture loads from it, the
                    // renderer is left as it was.
                    Texture leafRampTexture = Resources.Load( plantBuilderInfo["Leaf"].ToString() ) as Texture;
                    if( leafRampTexture != null )
                    {
                        alriLixRender.material.shader = colorRampShader;
                        alriLixRender.material.SetTexture( "_RampTex", leafRampTexture );
                    }
                }
            }
        }
    
        if( ( null != plantBuilderInfo ) && plantBuilderInfo.ContainsKey( "Stem" ) )
        {
            foreach( AlriLix stemSprite in m_StemSprites )
            {
                Renderer alriLixRender       = stemSprite.GetComponent<Renderer>();
                if( alriLixRender != null )
                {
                    Texture stemRampTexture = Resources.Load( plantBuilderInfo["Stem"].ToString() ) as Texture;
                    if( stemRampTexture != null )
                    {
                        alriLixRender.material.shader = colorRampShader;
                        alriLixRender.material.SetTexture( "_RampTex", stemRampTexture );
                    }
                }
            }
        }
        
        //skip candystripe if null ( some plants don't have candtystripe )
        if( null != plantBuilderInfo
         && plantBuilderInfo.ContainsKey( "CandyStripe" ) )
        {
            // Iterates whichever list m_CandyStripeSprites currently holds, which a subclass may
            // have swapped.
            foreach( AlriLix candyStripeSprite in m_CandyStripeSprites )
            {
                Renderer alriLixRender       = candyStripeSprite.GetComponent<Renderer>();
                if( alriLixRender != null )
                {
                    Texture candyStripeRampTexture = Resources.Load( plantBuilderInfo["CandyStripe"].ToString() ) as Texture;
                    if( candyStripeRampTexture != null )
                    {
                        alriLixRender.material.shader = colorRampShader;
                        alriLixRender.material.SetTexture( "_RampTex", candyStripeRampTexture );
                    }
                }
            }
        }
    }

    #endregion /* color */
    
    #endregion
}
