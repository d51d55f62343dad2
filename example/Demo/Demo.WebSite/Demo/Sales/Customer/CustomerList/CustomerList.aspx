<%@ Page Title="CustomerList" %>
