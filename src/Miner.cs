/*
 * Mines crystal from the current target into local storage while power is available, and tracks
 * how much of that storage carriers have reserved. Each frame Update spends power from the
 * PowerBattery and pulls crystal from the target's CrystalStore, up to m_StorageSize. Carriers
 * reserve crystal with CarrierOnRoute, release it with CarrierCancelled, and collect it with
 * RemoveStoredCrystal, which also drops the reservation. A manual carrier call is a flag that can
 * be raised only while storage is full and unreserved crystal remains, and it stays raised until
 * CarrierRespondedToManualCall clears it.
 */
using UnityEngine;

public class Miner : MonoBehaviour
{
    public float m_MiningSpeed = 5.0f; // Mining crystal per second.
    public float m_PowerRequiredPerSec = 1.0f; // Power required per second.
    public float m_StorageSize = 50.0f;

    protected Targeting m_Targeting;
    protected PowerBattery m_PowerBattery;
    protected Refinery m_ClosestRefinery;
    protected bool m_bIsMining;
    protected float m_StoredCrystal;
    protected float m_CarrierCrystalOnRoute;
    protected bool m_bManualCallCarrier;

    private void Awake()
    {
        // Of the attached Targeting components, only the one returned for group ID 0 drives
        // mining.
        m_Targeting = (Targeting)Utils.GetMultiComponentWithGroupID(GetComponents<Targeting>(), 0);
        m_PowerBattery = GetComponent<PowerBattery>();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Targeting != null && m_PowerBattery != null)
        {
            if (m_StoredCrystal < m_StorageSize)
            {
                GameObject target = m_Targeting.GetCurrentTarget();
                if (target)
                {
                    CrystalStore store = target.GetComponent<CrystalStore>();
                    if (store)
                    {
                        // Check to see if we have power to use.
                        float powerDelta = m_PowerRequiredPerSec * Time.deltaTime;
                        // Mining needs this frame's whole power cost in the battery, for example
                        // 1.0 per second at a deltaTime of 0.02 needs 0.02.
                        if (m_PowerBattery.GetPower() >= powerDelta)
                        {
                            // Only subtract the crystal if dialogs are not running.
                            // This is to stop mining crystal while any kind of initial mining speed boost effect is running.
                            if (!DialogManager.IsDialogInProgress())
                            {
                                // Use the power.
                                m_PowerBattery.RemovePower(powerDelta);

                                // Remove the crystal and increment our capacity.
                                float delta = m_MiningSpeed * Time.deltaTime;
                                // The store may return less than requested, and anything above
                                // storage is dropped: speed 5 at a deltaTime of 0.02 asks for 0.1,
                                // so 49.95 stored becomes 50.05 and is clamped to 50.
                                float found = store.RemoveCrystal(delta);
                                m_StoredCrystal += found;
                                if (m_StoredCrystal >= m_StorageSize)
                                    m_StoredCrystal = m_StorageSize;
                            }
                            else
                            {
                                // During a dialog no power is spent and a zero amount is
                                // requested, yet the miner still counts as mining.
                                store.RemoveCrystal(0.0f);
                            }

                            m_bIsMining = true;
                            // Returning here skips the reset below, so mining stays flagged for
                            // this frame.
                            return;
                        }
                    }
                }
            }
        }

        // Reached when a component is missing, storage is full, there is no target or
        // CrystalStore, or power is short.
        m_bIsMining = false;
    }

    private void OnDisable()
    {
        m_bIsMining = false;
    }

    public float GetMiningSpeed()
    {
        return m_MiningSpeed;
    }

    public void SetMiningSpeed(float val)
    {
        m_MiningSpeed = val;
    }


    public bool IsMining()
    {
        return m_bIsMining;
    }

    public float GetStoredCrystal()
    {
        return m_StoredCrystal;
    }

    public bool IsStorageFull()
    {
        return m_StoredCrystal >= m_StorageSize;
    }

    public float GetAvailableStoredCrystal()
    {
        // Crystal not yet claimed by carriers: 50 stored with one carrier of 20 on route leaves
        // 30.
        return m_StoredCrystal - m_CarrierCrystalOnRoute;
    }

    public bool IsLastStoredCrystalAvailable()
    {
        // With no target nothing more will be mined, so whatever unreserved crystal remains is the
        // last of it.
        return GetAvailableStoredCrystal() > 0.0f && m_Targeting.GetCurrentTarget() == null;
    }

    public void CarrierOnRoute(float capacity)
    {
        m_CarrierCrystalOnRoute += capacity;
    }

    public void CarrierCancelled(float capacity)
    {
        m_CarrierCrystalOnRoute -= capacity;

        // Reservations never go below zero, even if more is cancelled than was reserved.
        if (m_CarrierCrystalOnRoute < 0.0f)
            m_CarrierCrystalOnRoute = 0.0f;
    }

    public float RemoveStoredCrystal(float amount)
    {
        // Collecting clears the reservation for the requested amount and then hands over at most
        // what is stored: 12 stored and 20 asked returns 12 and leaves 0.
        m_CarrierCrystalOnRoute -= amount;

        if (m_CarrierCrystalOnRoute < 0.0f)
            m_CarrierCrystalOnRoute = 0.0f;

        if (amount <= m_StoredCrystal)
        {
            m_StoredCrystal -= amount;
            return amount;
        }

        float returned = m_StoredCrystal;
        m_StoredCrystal = 0.0f;

        return returned;
    }

    public void SelectClosestRefinery(Refinery[] refineries)
    {
        // Zero means nothing has been chosen yet, so the first non-null refinery is taken. If
        // every entry is null, the previous choice stays.
        float bestDist = 0;

        foreach (Refinery refinery in refineries)
        {
            if (refinery != null)
            {
                float dist = Utils.GetXYDistSquared(transform.position, refinery.transform.position);

                if (bestDist == 0 || dist < bestDist)
                {
                    bestDist = dist;
                    m_ClosestRefinery = refinery;
                }
            }
        }
    }

    public Refinery GetClosestRefinery()
    {
        return m_ClosestRefinery;
    }

    public bool CanManualCallForCarrier()
    {
        // Only one manual call can be pending at a time.
        return !m_bManualCallCarrier && IsStorageFull() && GetAvailableStoredCrystal() > 0.0f;
    }

    public void ManualCallForCarrier()
    {
        if (CanManualCallForCarrier())
        {
            m_bManualCallCarrier = true;
        }
    }

    public bool IsAwaitingManualCarrierResponse()
    {
        return m_bManualCallCarrier;
    }

    public void CarrierRespondedToManualCall()
    {
        if (m_bManualCallCarrier)
        {
            m_bManualCallCarrier = false;
        }
    }
}
