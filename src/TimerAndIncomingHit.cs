 using UnityEngine;

public class Timer
{
    public float time;
    public float target;
    public CombatController.Function method;

    public Timer(float waiting, CombatController.Function func)
    {
        target = waiting;
        method = func;
    }
}
public class IncomingHit{//wrapper class to remember the source of incoming damage during combat
    public Damage dmg;
    public string info;
    public BuffOnRecDmg counter;
    public IncomingHit(Damage d, BuffOnRecDmg c, string i = ""){
        counter = c;
        dmg = d;
        info = i;
    }
}
