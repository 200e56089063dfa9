// updated by CCameraManager after the camera has moved (AddUpdateAfter)
public interface IOnDemandUpdate
{
	void UpdateOnDemand();
}
