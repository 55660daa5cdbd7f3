/*
 * Exposes a plant context and touchable type, and switches a gauge state's input flag and the
 * interactive collider on or off.
 */
using UnityEngine;
using WorldMap.Entities.Components;

[RequireComponent(typeof(Collider2D))]
public class InteractiveEntityComponent : EntityComponent
{
    [SerializeField]
    protected PlantContext m_PlantContext;

    [SerializeField]
    protected Collider2D m_InteractiveCollider;

    [SerializeField]
    protected SkyInteractiveElement.eSkyTouchable m_Type;

    public PlantContext PlantContext
    {
        get { return m_PlantContext; }
    }

    public SkyInteractiveElement.eSkyTouchable TouchableType
    {
        get { return m_Type; }
    }

    /// <summary>
    /// Has no effect unless the context's current state is a GaugeState; StopInput follows the same
    /// rule when clearing the flag.
    /// </summary>
    public void StartInput()
    {
        if(m_PlantContext != null && m_PlantContext.CurrentState != null && m_PlantContext.CurrentState is GaugeState)
        {
            (m_PlantContext.CurrentState as GaugeState).IsReceivingInput = true;
        }
    }

    public void StopInput()
    {
        if (m_PlantContext != null && m_PlantContext.CurrentState != null && m_PlantContext.CurrentState is GaugeState)
        {
            (m_PlantContext.CurrentState as GaugeState).IsReceivingInput = false;
        }
    }

    /// <summary>
    /// Only the assigned m_InteractiveCollider is toggled, which is not necessarily the collider
    /// required by the attribute.
    /// </summary>
    public void Deactivate()
    {
        m_InteractiveCollider.enabled = false;
    }

    public void Activate()
    {
        m_InteractiveCollider.enabled = true;
    }
}
