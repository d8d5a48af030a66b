/*
 * Configuration extension element that lets a WCF behaviors section attach an
 * AddressFilterModeAnyBehavior, building a new instance each time it is asked.
 */
using System;
using System.ServiceModel.Configuration;

namespace Torsalin.Server.Services.Net.Translation
{
    public class AddressFilterModeAnyElement : BehaviorExtensionElement
    {
        protected override object CreateBehavior() => new AddressFilterModeAnyBehavior();

        public override Type BehaviorType => typeof(AddressFilterModeAnyBehavior);
    }
}
