/*
 * Merges arriving trip view models into the result collection of the active trip category, under
 * the shared lock. That collection is created on first use. A list whose key matches the active
 * category is added in order, becomes the active results and is announced to the listener. A list
 * for another key goes in as alternative items.
 */
using System;
using System.Collections.Generic;
using Com.Evletro.Common.Commands;
using BravoVo.ViewModels;
using Com.Evletro.Companion.Controller.Page;
using Com.Evletro.Companion.ViewModels.Trips;

namespace BravoVo.Page.Controller
{
    public class RALSATOTripPageController : TripPageController
    {
        protected override void AddViewModelsToCollection(
            string key, List<TripViewModel> tripViewModelList)
        {
            RALSATOTripResultViewModelCollectionMultimodal tempTripResults;
            lock (_lock)
            {

                if (!TripResults.ContainsKey(GetActiveTripCategoryKey()))
                {
                    tempTripResults = new RALSATOTripResultViewModelCollectionMultimodal(null, null);
                    TripResults.Add(GetActiveTripCategoryKey(), tempTripResults);
                }
                else
                {
                    // The cast throws unless the collection stored under this key is of the
                    // multimodal type.
                    tempTripResults = (RALSATOTripResultViewModelCollectionMultimodal)TripResults[GetActiveTripCategoryKey()];
                }

                if (GetActiveTripCategoryKey().Equals(key))
                {
                    tempTripResults.AddOrdered(tripViewModelList);
                    ActiveTripResults = tempTripResults;

                    if (ControllerListener != null)
                    {
                        EvletroCommand com = new EvletroCommand(EvletroCommandAction.NEW_TRIP_RESULTS);
                        ControllerListener.OnCommandTriggered(this, com);
                    }
                }
                else
                {
                    tempTripResults.AddAlternativeItems(tripViewModelList);
                }
            }
        }
    }
}
