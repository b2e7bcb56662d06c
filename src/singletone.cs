/*
 * Keeps one lazily created shared object holding settings fields, and measures time away from the
 * game. Check_lasttime_GM saves the current seconds count. A later Check_time_GM turns the gap
 * since that save into a clamped interval on the world object.
 */
using UnityEngine;
using System;

public class singletone {

	private static singletone instance = null;

	private singletone() {}

	public static singletone Instance {
		get{
			// Created on the first read of Instance, then reused for every later read.
			if(instance == null) {
				instance = new singletone();
			}
			return instance;
		}
	}
	public int lang_num;
	public int first_time;
	public int ending_complete;
	public int BGM_onoff;
	public int effect_sound_onoff;
	public int BGM_num;
	public int On_tutorial;
	public long Lastplaytime; 
	
	public void Check_lasttime_GM(){
		TimeSpan timeSpan;
		// Seconds since a fixed epoch, saved as a string so Check_time_GM can parse it back.
		timeSpan = DateTime.Now - new DateTime(2017,1,1,0,0,0);
		Lastplaytime = (int)timeSpan.TotalSeconds;
	//라스트 타임 저장하기
		SecurityPlayerPrefs.SetString("Last_playtime_GM",Lastplaytime.ToString());
		SecurityPlayerPrefs.Save();
	}
	public void Check_time_GM (){
		
		//일단 현재시간
		TimeSpan timeSpan = DateTime.Now - new DateTime(2017,1,1,0,0,0);
		long nowtime = (int)timeSpan.TotalSeconds;

		//저장된 라스트타임
		Lastplaytime = long.Parse(SecurityPlayerPrefs.GetString("Last_playtime_GM","0"));

		//만약 lasttime이 0이면
		if(Lastplaytime.Equals(0L)){	h.script._world.Interval = 0;}

		else{
		// Reached only when a time was saved; with nothing saved, the default "0" gives an
		// interval of 0. Example: saved 1000 and now 1500 gives 500; a clock set back gives a
		// negative gap, which becomes 0.
		h.script._world.Interval = nowtime-Lastplaytime;

		// Caps long absences, so 200000 seconds away counts as 100000.
		if(h.script._world.Interval > 100000){ h.script._world.Interval = 100000;}
		
		if(h.script._world.Interval < 0 ){ h.script._world.Interval =0;}

		}
	}
}
