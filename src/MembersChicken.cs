/*
 * Tracks the shape indices chosen for a chicken's beak, comb and paws during an edit session,
 * along with the price owed for it. InitEditor sets the working indices and BackUp sets the saved
 * ones. NextOrPreviousPart cycles the selected part, and each part changed by shape or color adds
 * MEMBER_PRICE once to m_totalAmount. CancelChanges writes the saved indices back to the chicken,
 * and ReInitMembers restarts from them. QuitEditor reports one purchase event per changed part
 * before resetting everything, and ColorChicken calls it while its color dictionaries are still
 * filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MembersChicken
{   
    public const int MEMBER_PRICE = 400;

    public static int m_currentBeak = 0;
    public static int m_currentComb = 0;
    public static int m_currentPaws = 0;
    /// <summary>
    /// Set only through SetPartToEdit and exposed read-only through m_currentMember.
    /// </summary>
    private static typeMember mm_currentMember = typeMember.NONE;
    /// <summary>
    /// Sum of MEMBER_PRICE for each distinct part in m_changedMembers; a beak shape changed twice
    /// plus a skin recolor gives 800.
    /// </summary>
    public static int m_totalAmount = 0;
    public static int m_currentAmount = 0;
    /// <summary>
    /// Indices saved by BackUp; -1 means no backup was taken since the last QuitEditor.
    /// </summary>
    public static int m_oldBeak = -1;
    public static int m_oldComb = -1;
    public static int m_oldPaws = -1;
    public static List<typeMember> m_changedMembers = new List<typeMember>();

    public static typeMember m_currentMember { get { return mm_currentMember; } }

    public static void InitEditor(int a_currentBeak, int a_currentComb, int a_currentPaws)
    {
        m_changedMembers = new List<typeMember>();

        m_currentBeak = a_currentBeak;
        m_currentComb = a_currentComb;
        m_currentPaws = a_currentPaws;
        // m_currentAmount and the saved indices are left untouched here.
        m_totalAmount = 0;
    }

    public static void QuitEditor()
    {
        // track the purchase of each changed member
        if (m_totalAmount>0)
        {
            if (m_currentBeak != m_oldBeak || ColorChicken.hasColoredMember(typeMember.BEAK))
            {
                ChickenAds.trackBuyEventWithFlurry(ChickenAds.TYPE_BUY_TRACKING.CUSTOMIZATION, (int)typeMember.BEAK, 0, MEMBER_PRICE);
            }

            if (m_currentPaws != m_oldPaws || ColorChicken.hasColoredMember(typeMember.PAWS))
            {
                ChickenAds.trackBuyEventWithFlurry(ChickenAds.TYPE_BUY_TRACKING.CUSTOMIZATION, (int)typeMember.PAWS, 0, MEMBER_PRICE);
            }

            if (m_currentComb != m_oldComb || ColorChicken.hasColoredMember(typeMember.COMB))
            {
                ChickenAds.trackBuyEventWithFlurry(ChickenAds.TYPE_BUY_TRACKING.CUSTOMIZATION, (int)typeMember.COMB, 0, MEMBER_PRICE);
            }

            if (ColorChicken.hasColoredMember(typeMember.SKIN))
            {
                ChickenAds.trackBuyEventWithFlurry(ChickenAds.TYPE_BUY_TRACKING.CUSTOMIZATION, (int)typeMember.SKIN, 0, MEMBER_PRICE);
            }

            if (ColorChicken.hasColoredMember(typeMember.EYES))
            {
                ChickenAds.trackBuyEventWithFlurry(ChickenAds.TYPE_BUY_TRACKING.CUSTOMIZATION, (int)typeMember.EYES, 0, MEMBER_PRICE);
            }
        }

        m_changedMembers.Clear();
        m_currentBeak = 0;
        // Resets to fixed default indices, not to the backed-up values.
        m_currentComb = 4;
        m_currentPaws = 3;
        mm_currentMember = typeMember.NONE;
        m_totalAmount = 0;
        m_oldBeak = m_oldComb = m_oldPaws = -1;
    }

    public static void ReInitMembers()
    {
        m_changedMembers = new List<typeMember>();
        // Falls back to index 0 for any part without a backup.
        m_currentBeak = m_oldBeak == -1 ? 0 : m_oldBeak;
        m_currentComb = m_oldComb == -1 ? 0 : m_oldComb;
        m_currentPaws = m_oldPaws == -1 ? 0 : m_oldPaws;
        m_totalAmount = 0;
    }

    public static void GivenMemberHasBeenChanged(typeMember _member)
    {
        // Each part is charged once per session, however many times it changes.
        if (!m_changedMembers.Contains(_member))
        {
            m_changedMembers.Add(_member);
            m_totalAmount += MEMBER_PRICE;
        }
    }

    public static void MemberHasBeenChanged()
    {
        if (!m_changedMembers.Contains(m_currentMember))
        {
            m_changedMembers.Add(m_currentMember);
            m_totalAmount += MEMBER_PRICE;
        }
    }

    public static void BackUp(int a_oldBeak, int a_oldComb, int a_oldPaws)
    {
        m_oldBeak = a_oldBeak;
        m_oldComb = a_oldComb;
        m_oldPaws = a_oldPaws;
    }

    public static void CancelChanges(Chicken a_chicken)
    {
        a_chicken.m_typeBeak = m_oldBeak;
        a_chicken.m_typeComb = m_oldComb;
        a_chicken.m_typePaws = m_oldPaws;
    }

    public static void SetPartToEdit(typeMember a_member)
    {
        mm_currentMember = a_member;
    }

    public static bool MayChangePart()
    {
        // Only these three parts have selectable shapes; skin and eyes can only be recolored.
        return m_currentMember == typeMember.BEAK || m_currentMember == typeMember.COMB || m_currentMember == typeMember.PAWS;
    }

    // function that return the member according to sens sended
    public static int NextOrPreviousPart(bool a_next, bool m_relooking = false)
    {
        // edit current member and return modified value of it according to sens
        int returnvalue = -1;
        // The part is charged before its index moves. For NONE or a color-only part nothing
        // changes and -1 is returned.
        switch (m_currentMember)
        {
            case typeMember.BEAK:
                MemberHasBeenChanged();
                m_currentBeak += a_next ? 1 : -1;

                // Wraps around the typeBeak value count: with five values, stepping back from 0
                // gives 4, and stepping forward from 4 gives 0.
                if (m_currentBeak < 0)
                {
                    m_currentBeak = Enum.GetValues(typeof(typeBeak)).GetLength(0) - 1;
                }
                else if (m_currentBeak >= Enum.GetValues(typeof(typeBeak)).GetLength(0))
                {
                    m_currentBeak = 0;
                }

                returnvalue = m_currentBeak;
                break;
            case typeMember.PAWS:
                MemberHasBeenChanged();
                m_currentPaws += a_next ? 1 : -1;

                // Same wrap-around, over the typePaws value count.
                if (m_currentPaws < 0)
                {
                    m_currentPaws = Enum.GetValues(typeof(typePaws)).GetLength(0) - 1;
                }
                else if (m_currentPaws >= Enum.GetValues(typeof(typePaws)).GetLength(0))
                {
                    m_currentPaws = 0;
                }


                returnvalue = m_currentPaws;
                break;
            case typeMember.COMB:
                MemberHasBeenChanged();
                m_currentComb += a_next ? 1 : -1;

                // Same wrap-around, over the typeComb value count.
                if (m_currentComb < 0)
                {
                    m_currentComb = Enum.GetValues(typeof(typeComb)).GetLength(0) - 1;
                }
                else if (m_currentComb >= Enum.GetValues(typeof(typeComb)).GetLength(0))
                {
                    m_currentComb = 0;
                }

                returnvalue = m_currentComb;
                break;
        }

        return returnvalue;
    }
}
