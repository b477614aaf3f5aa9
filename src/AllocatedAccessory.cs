/// <summary>
/// Tracks a total count, a free count and a legendary flag. Each copy added counts as free unless
/// allocated, so (total 2, free 1) becomes (3, 2) after OneMore().
/// </summary>
public class AllocatedAccessory
{
    public int m_nbTotal;
    public int m_nbFree;
    public bool m_legendary;

    public AllocatedAccessory(bool allocated = false, bool legendary = false)
    {
        m_nbTotal = 1;
        m_nbFree = allocated ? 0 : 1;
        m_legendary = legendary;
    }

    public AllocatedAccessory(int a_nbTotal, int a_nbFree, bool a_legendary)
    {
        m_nbTotal = a_nbTotal;
        m_nbFree = a_nbFree;
        m_legendary = a_legendary;
    }

    public void OneMore(bool allocated = false)
    {
        ++m_nbTotal;
        m_nbFree += allocated ? 0 : 1;
    }
}
