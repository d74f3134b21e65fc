/*
 * Numeric codes for battle map types: none, individual and team.
 */
using UnityEngine;


public class MapType 
{
	public static readonly uint None_Battle = 0;
	public static readonly uint Persional_Battle = 1;//个人战类型
	public static readonly uint Team_Battle = 2;//团队战类型

}
