/*
 * Extends the wishes-tab base logic with native pointers to a music finder tab, a manager and a
 * music organizer.
 */
using TormeraComponents;


namespace Wishlist 
{
	internal class WishesTabBusinessLogic : WishesTabBusinessLogicBase 
	{
		 public unsafe CMusicFinderTab* pMusicFinderTab;
         private unsafe ITormeraManager* m_pTormeraManager;
         private unsafe IMusicOrganizerNative* m_pMusicOrganizer;
	}
}
