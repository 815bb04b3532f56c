/*
 * Holds the job, level and GuiJobs passed by SetShowcase and fills the jobs tooltip on hover. At
 * level 0 the second line names the talent from the job's first level entry; leaving restores the
 * default tooltip. HoverForControler is the public route into the private OnHover.
 */
using UnityEngine;

public class JobTooltipHelper : MonoBehaviour {

	private Jobs job;
	private int lvl;
	private GuiJobs jobinterface;

	public void SetShowcase(Jobs j, int l, GuiJobs ji)
	{
		job = j;
		lvl = l;
		jobinterface = ji;
	}
	private void OnHover(bool value)
	{
		if (value) {
			string t = Localization.Get(job.info.ident.ToString());
			string t2 = Localization.Get("Label_lvl")+": "+lvl.ToString();
			if(lvl == 0)
			{
				t2 = Localization.Get("NeedTalent") + " "+   Localization.Get(job.levels[0].talent.ToString());
			}
			string t3 = Localization.Get(job.info.ident.ToString()+"_desc");
			jobinterface.tooltip.SetToolTip(t,t2,t3);
		} else {
			jobinterface.ShowDefaultTooltip();	
		}
	}

	public void HoverForControler(bool value)
	{
		OnHover ( value );
	}
}
