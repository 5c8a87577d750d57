/*
 * Space station structure that raises its health, power, refinery carriers and child weapon damage
 * by persistent upgrades in Start. Each frame it times out a power generation boost and plays
 * speech warnings when it takes damage or runs low on power. The EMP and Nova abilities check
 * generator power against their cost before spending it. The boost multiplies generation speed
 * once and divides it back when its timer runs out. A successful end-of-level warp adds the
 * station's own warp effect and removes the power node.
 */
using UnityEngine;

public class StructureSpaceStationController : StructureController
{
    Refinery m_Refinery;

    protected float m_BoostEnergyChargeTimer;
    protected GameObject m_BoostEnergyChargeFX;
    protected float m_LastHealth;

    public override void Awake()
    {
        base.Awake();

        m_Refinery = GetComponent<Refinery>();
    }

    public override void Start()
    {
        PersistentData data = PersistentDataManager.GetData();

        if(m_Health)
        {
            // Upgrade effects are fractions added on top of the base value: a maximum of 100 with
            // an effect of 0.2 becomes 120.
            m_Health.SetHealthMax(m_Health.GetHealthMax() + (m_Health.GetHealthMax() * data.PersistentUpgradeGetEffect((int)PersistentUpgradeType.Station_Health)));
        }

        if (m_PowerGenerator)
        {
            m_PowerGenerator.SetPowerGenSpeed(m_PowerGenerator.GetPowerGenSpeed() + (m_PowerGenerator.GetPowerGenSpeed() * data.PersistentUpgradeGetEffect((int)PersistentUpgradeType.Station_PowerGen_Speed)));
            m_PowerGenerator.SetPowerMax(m_PowerGenerator.GetPowerMax() + (m_PowerGenerator.GetPowerMax() * data.PersistentUpgradeGetEffect((int)PersistentUpgradeType.Station_Power_Capacity)));
        }

        if(m_Refinery)
        {
            // The carrier effect is truncated to an int, so an effect of 1.9 adds one carrier.
            m_Refinery.AddMaxCarriers((int)data.PersistentUpgradeGetEffect((int)PersistentUpgradeType.Station_Crystal_Carriers));
        }

        Weapon weapon;
        // Iterating the transform visits only direct children, so weapons nested deeper keep their
        // damage unchanged.
        foreach (Transform child in transform)
        {
            weapon = child.GetComponent<Weapon>();
            if (weapon)
            {
                weapon.SetShotDamage(weapon.GetShotDamage() + (weapon.GetShotDamage() * data.PersistentUpgradeGetEffect((int)PersistentUpgradeType.Station_Defense_Damage)));
            }
        }

        UIBar[] bars = GetComponents<UIBar>();
        Vector2 scale = new Vector2(2, 1);
        foreach (UIBar bar in bars)
        {
            bar.SetNormalBarScale(scale);
        }


        base.Start();

        SetState(StructureState.Normal);
        m_LastHealth = m_Health.GetCurrentHealth();
    }

    public override void Update()
    {
        base.Update();

        if(m_BoostEnergyChargeTimer > 0.0f)
        {
            m_BoostEnergyChargeTimer -= Time.deltaTime;
            if(m_BoostEnergyChargeTimer <= 0.0f)
            {
                m_BoostEnergyChargeTimer = 0.0f;

                // Dividing by the same multiplier undoes the boost applied in
                // ActivateBoostEnergyCharge.
                if (m_PowerGenerator)
                {
                    m_PowerGenerator.SetPowerGenSpeed(m_PowerGenerator.GetPowerGenSpeed() / GlobalDefines.GEM_BOOST_STATION_ENERGY_CHARGE_MULTI);
                }

                if(m_BoostEnergyChargeFX)
                {
                    Object.Destroy(m_BoostEnergyChargeFX);
                }
            }
        }

        // Play an audio sound (currently using the speech voice files) when being attacked.
        float current_health = m_Health.GetCurrentHealth();
        // Only a drop since the previous frame starts the speech, so healing or steady health
        // stays silent; the check fires again on every frame in which health falls.
        if (current_health < m_LastHealth)
        {
            AudioManager.PlayManagedSFX(AudioManager.ManagedSFX.SpeechSSAttack);
        }
        m_LastHealth = m_Health.GetCurrentHealth();

        // If the SS has less than 25% power, play an audio file (using the speech voice files) "Low Power".
        if (m_PowerGenerator && (m_PowerGenerator.GetPower() / m_PowerGenerator.GetPowerMax()) < GlobalDefines.STRUCTURE_SPACE_STATION_LOW_POWER_WARNING)
        {
            // The warning is requested on every frame that the power fraction stays under the
            // threshold.
            AudioManager.PlayManagedSFX(AudioManager.ManagedSFX.SpeechPowerLow);
        }
    }

    public override StructureType GetStructureType()
    {
        return StructureType.SpaceStation;
    }

    public override void Kill()
    {
        GameCameraController.StartCameraShake(GlobalDefines.CAMERA_SHAKE_SS_DESTROY_DURATION, GlobalDefines.CAMERA_SHAKE_SS_DESTROY_MAGNITUDE);
        base.Kill();
    }

    public void ActivateEMP()
    {
        if(HasEnoughPowerForEMP())
        {
            // Costs 70 power, the same figure HasEnoughPowerForEMP checks.
            m_PowerGenerator.RemovePower(GlobalDefines.STRUCTURE_SPACE_STATION_EMP_POWER_COST);

            FXManager.SpawnEMP(transform.position);
        }
    }

    public bool HasEnoughPowerForEMP()
    {
        // Power exactly equal to the cost counts as enough.
        return (m_PowerGenerator.GetPower() >= GlobalDefines.STRUCTURE_SPACE_STATION_EMP_POWER_COST);
    }

    public void ActivateNova()
    {
        if (HasEnoughPowerForNova())
        {
            // Costs 80 power, the same figure HasEnoughPowerForNova checks.
            m_PowerGenerator.RemovePower(GlobalDefines.STRUCTURE_SPACE_STATION_NOVA_POWER_COST);

            FXManager.SpawnNova(transform.position);
        }
    }

    public bool HasEnoughPowerForNova()
    {
        return (m_PowerGenerator.GetPower() >= GlobalDefines.STRUCTURE_SPACE_STATION_NOVA_POWER_COST);
    }

    public void ActivateBoostEnergyCharge()
    {
        // The multiplier is applied only when no boost is running, which keeps exactly one
        // multiply for each divide in Update.
        if(m_BoostEnergyChargeTimer <= 0.0f)
        {
            if (m_PowerGenerator)
            {
                m_PowerGenerator.SetPowerGenSpeed(m_PowerGenerator.GetPowerGenSpeed() * GlobalDefines.GEM_BOOST_STATION_ENERGY_CHARGE_MULTI);
            }

            // A destroyed Unity object compares equal to null, so every new boost after an expired
            // one spawns a fresh effect.
            if (m_BoostEnergyChargeFX == null)
            {
                m_BoostEnergyChargeFX = FXManager.SpawnPowerBoostFX(transform.position);
                if (m_BoostEnergyChargeFX)
                {
                    m_BoostEnergyChargeFX.transform.SetParent(transform);
                }
            }
        }

        // A call during an active boost only extends it: with 2 s left, the timer becomes 2 s plus
        // the full duration.
        m_BoostEnergyChargeTimer += GlobalDefines.GEM_BOOST_STATION_ENERGY_CHARGE_DURATION;
    }

    public override bool ActivateEndOfLevelWarp(bool spawnDefaultWarp = false)
    {
        // The base is always asked not to spawn its default warp, whatever the caller passed; the
        // station spawns its own warp effect below.
        if(base.ActivateEndOfLevelWarp(false))
        {
            FXManager.SpawnStationWarpFX(transform.position);
            if (m_PowerNode)
            {
                Object.Destroy(m_PowerNode);
            }
            return true;
        }
        return false;

    }
}
