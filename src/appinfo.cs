/*
 * Serializable holder for version strings, download and home links, a contact email and five spare
 * integers; GV.gInfo holds one.
 */
using UnityEngine;
using System;

[Serializable]
public class appInfo
{
	public string clientVer;
	public string upgradeVer;
	public string bundleVer;
	public string bundleURL;
  	public string androidMarketURL;
	public string HomeURL;
	public string strEmail;
	public int extra01;
	public int extra02;
	public int extra03;
	public int extra04;
	public int extra05;	
}
