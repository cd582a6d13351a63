/*
 * Feedback for FeedbackRequest: an experience text and an array of product strings.
 */
using System;

namespace RalbeRex
{
    public struct FeedbackStruct
    {
        public String Experience;
        public String[] Products;
    }
}
