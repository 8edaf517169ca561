/*
 * Keeps a number in memory only as the decimal string of the value plus a random offset from 0 to
 * 999, so the plain value is never held in a field. Every set, including each sum, draws a new
 * offset that differs from the previous one, and the read methods subtract the current offset
 * again.
 */
using UnityEngine;
using LitJson;

public class SYEncryptNumber
{
    private int m_rand = 0;
    private string m_value = "0";
    private System.Random m_random = new System.Random(System.DateTime.Now.Millisecond);
    public SYEncryptNumber(int v)
    {
        setValue(v);
    }
    public SYEncryptNumber(float v)
    {
        setValue(v);
    }
    private void makeRandom()
    {
        int preRand = m_rand;
        while (preRand == m_rand)
        {
            m_rand = m_random.Next(0, 1000);
        }
    }
    public void setValue(int v)
    {
        makeRandom();
        // Example: setValue(42) with offset 317 stores "359", and intValue then returns 359 - 317
        // = 42.
        m_value = (v + m_rand).ToString();
    }
    public void setValue(float v)
    {
        makeRandom();
        m_value = (v + m_rand).ToString();
    }
    public void sumValue(int v)
    {
        setValue(intValue() + v);
    }
    public void sumValue(float v)
    {
        setValue(floatValue() + v);
    }
    public int intValue()
    {
        if (m_value.Equals("0"))
            return 0;

        return int.Parse(m_value) - m_rand;
    }
    public float floatValue()
    {
        if (m_value.Equals("0"))
            return 0;

        return float.Parse(m_value) - m_rand;
    }
}
