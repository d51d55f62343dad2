<%@ Page Title="RegionList" %>
