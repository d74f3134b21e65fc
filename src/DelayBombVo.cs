/*
 * A timer item carrying an int list and a removed flag.
 */
using galrera;
using System.Collections.Generic;

public class DelayBombVo : TimerItem
{
    public List<int> list;
    public bool IsRemoved;
}
