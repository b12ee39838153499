/*
 * Builds and caches a road-node route for each vacancy, from the fixed bananaAddress to the
 * vacancy's city address. CreateRoute finds the address, checks that both addresses have road
 * nodes, asks the pathfinder, and stores a copy. GetNodeRoute hands out the cached list, which
 * WorkerReturnController reads to place returning workers.
 */
using System.Collections.Generic;
using UnityEngine;

public class VacancyRouteController : MonoBehaviour
{
   [Header("Системы")]
   [SerializeField] private CityAddressController cityAddressController;
   [SerializeField] private RoadPathfinder roadPathfinder;

   [Header("Адрес")]
   [SerializeField] private CityAddress bananaAddress;

   /// <summary>
   /// Keyed by runtime reference, with at most one route per vacancy.
   /// </summary>
   private readonly Dictionary<VacancyRuntime, List<RoadNode>> nodeRoutes = new Dictionary<VacancyRuntime, List<RoadNode>>();

   public void CreateRoute(VacancyRuntime vacancy, PinBundle pin)
   {
      if (vacancy == null)
      {
         return;
      }

      if (vacancy.Vacancy == null)
      {
         return;
      }

      // The old route is dropped first, so any failure below leaves the vacancy with no route
      // rather than a stale one.
      RemoveRoute(vacancy);

      CityAddress vacancyAddress = cityAddressController.GetAddress(vacancy.Vacancy);

      if (vacancyAddress == null)
      {
         Debug.LogWarning("VACANCY ROUTE → для вакансии " + vacancy.Vacancy.PositionName + " не найден CityAddress");
         return;
      }

      if (bananaAddress == null)
      {
         Debug.LogWarning("VACANCY ROUTE → не назначен адрес БАНАНа");
         return;
      }

      if (bananaAddress.RoadNode == null || vacancyAddress.RoadNode == null)
      {
         Debug.LogWarning("VACANCY ROUTE → у адреса не назначена RoadNode. Вакансия: " + vacancy.Vacancy.PositionName);
         return;
      }
      
      List<RoadNode> nodePath = roadPathfinder.FindPath(bananaAddress.RoadNode, vacancyAddress.RoadNode);

      // Any result with fewer than two nodes is treated as no route, and nothing is cached.
      if (nodePath == null || nodePath.Count < 2)
      {
         Debug.LogWarning("VACANCY ROUTE → путь " + bananaAddress.AddressName + " → " + vacancyAddress.AddressName + " не найден");
         return;
      }

      // Stored as a copy, so the cache does not share the list object that FindPath returned.
      nodeRoutes[vacancy] = new List<RoadNode>(nodePath);

      Debug.Log("VACANCY ROUTE → " + bananaAddress.AddressName + " → " + vacancyAddress.AddressName + ". " + string.Format("Нод: {0}", nodePath.Count));
   }
   
   /// <summary>
   /// Returns the cached list itself, typed read-only. It returns null for a null vacancy or one
   /// with no cached route.
   /// </summary>
   public IReadOnlyList<RoadNode> GetNodeRoute(VacancyRuntime vacancy)
   {
      if (vacancy == null)
      {
         return null;
      }

      if (nodeRoutes.TryGetValue(vacancy, out List<RoadNode> nodePath))
      {
         return nodePath;
      }

      return null;
   }
    

   public void RemoveRoute(VacancyRuntime vacancy)
   {
      if (vacancy == null)
      {
         return;
      }

      nodeRoutes.Remove(vacancy);
   }

   public void SetRouteColor(VacancyRuntime vacancy, Color color)
   {
   }

   public void ShowRoute(VacancyRuntime vacancy)
   {
   }

   public void ShowRoute(VacancyRuntime vacancy, Color color)
   {
   }

   public void HideRoute(VacancyRuntime vacancy)
   {
   }
}
